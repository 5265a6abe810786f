/*
 * Holds the objects that one actor of a running schematic refers to and answers questions about
 * them. Game objects go into one pooled list and anything else into a second; Set sorts its input
 * by type, and Contains uses the same sorting. Finding, listing and initialisation are passed to
 * the actor's settings together with this instance. Lookups for content, names, text codes and
 * portraits try settings values, then these lists, then objects fetched through GetObjects, and
 * hand fetched lists back to the pools once read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicRuntimeActor
    {
        /// <summary>
        /// Actor settings; the nested settings.settings receives the finding, child-object and
        /// initialisation calls.
        /// </summary>
        protected SchematicActor settings = null;
 
        /// <summary>
        /// Both lists are taken from the shared pools when the instance is created. Game objects
        /// stored here have already passed through the child-object settings.
        /// </summary>
        protected List<GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();
        protected List<object> objects = Maki.Pooling.ObjectLists.Get();
        /// <summary>
        /// Exposed through Searched and reset to false by Clear; this class does not read it
        /// otherwise.
        /// </summary>
        protected bool searched = false;

        public SchematicRuntimeActor(SchematicActor settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Both the game object list and the plain object list are emptied here, and searched is
        /// reset so the actor can be found again.
        /// </summary>
        public virtual void Clear()
        {
            if (gameObjects.Count > 0)
            {
                gameObjects.Clear();
            }
            if (objects.Count > 0)
            {
                objects.Clear();
            }
            searched = false;
        }

        public virtual List<GameObject> GameObjects
        {
            get { return gameObjects; }
        }

        public virtual List<object> Objects
        {
            get { return objects; }
        }

        public virtual void DontDestroyOnLoadAdded()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (gameObjects[i] != null)
                {
                    // Unity only keeps root objects across scene loads, so each one is detached
                    // from its parent before DontDestroyOnLoad. Null or destroyed entries are
                    // skipped.
                    gameObjects[i].transform.SetParent(null);
                    UnityEngine.Object.DontDestroyOnLoad(gameObjects[i]);
                }
            }
        }

        /// <summary>
        /// Destroys each added object itself. Parent objects the actor was attached to are kept.
        /// </summary>
        public virtual void DestroyAdded()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (gameObjects[i] != null)
                {
                    UnityWrapper.Destroy(gameObjects[i]);
                }
            }
            // The list is emptied after destroying, so it keeps no references to destroyed
            // objects; the plain object list is left untouched.
            gameObjects.Clear();
        }

        public virtual GameObject FirstAdded
        {
            get
            {
                // Returns the first entry that is not null. Destroyed objects are skipped because
                // Unity's equality treats them as null, and an empty list gives null.
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    if (gameObjects[i] != null)
                    {
                        return gameObjects[i];
                    }
                }
                return null;
            }
        }

        public virtual bool Searched
        {
            get { return searched; }
            set { searched = value; }
        }

        public virtual void Init(Schematic schematic, int actorIndex)
        {
            // Passes this actor and its index within the schematic on to the settings' Init.
            settings.settings.Init(this, schematic, actorIndex);
        }

        public virtual bool Contains(object obj)
        {
            if (obj != null)
            {
                // Checks run from specific to general. Arrays and lists of GameObject would also
                // match the IList branch, so they must come first; Transform is likewise tested
                // before Component. For a collection, one matching element is enough: a
                // GameObject[] of {null, B} is contained if B was stored.
                if (obj is GameObject)
                {
                    return gameObjects.Contains((GameObject)obj);
                }
                else if (obj is GameObject[])
                {
                    GameObject[] objs = (GameObject[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i]))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is List<GameObject>)
                {
                    List<GameObject> objs = (List<GameObject>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i]))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is Transform)
                {
                    return gameObjects.Contains(((Transform)obj).gameObject);
                }
                else if (obj is Transform[])
                {
                    Transform[] objs = (Transform[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i].gameObject))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is List<Transform>)
                {
                    List<Transform> objs = (List<Transform>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i].gameObject))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is Component)
                {
                    // Any component matches through the game object it sits on, so a collider on a
                    // stored game object counts as contained.
                    return gameObjects.Contains(((Component)obj).gameObject);
                }
                else if (obj is Component[])
                {
                    Component[] objs = (Component[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i].gameObject))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is List<Component>)
                {
                    List<Component> objs = (List<Component>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null && gameObjects.Contains(objs[i].gameObject))
                        {
                            return true;
                        }
                    }
                }
                else if (obj is IList)
                {
                    // Other lists are checked only against the plain object list, so a
                    // List<object> holding a stored GameObject returns false unless that object
                    // was also added as a plain object.
                    IList l = (IList)obj;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (objects.Contains(l[i]))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return objects.Contains(obj);
                }
            }
            return false;
        }

        protected virtual void Add(GameObject gameObject)
        {
            // Game objects are stored as the child-object settings return them, so Contains on the
            // original object can be false when a child is substituted.
            gameObjects.Add(settings.settings.childObject.GetChild(gameObject));
        }

        /// <summary>
        /// Sorts input the same way as Contains. Game objects, transforms and components become
        /// game objects, and null elements of typed collections are skipped. Other lists add every
        /// element, nulls included, to the plain object list, and anything else is added as one
        /// plain object. Duplicates are not filtered.
        /// </summary>
        public virtual void Set(object obj)
        {
            if (obj != null)
            {
                if (obj is GameObject)
                {
                    Add((GameObject)obj);
                }
                else if (obj is GameObject[])
                {
                    GameObject[] objs = (GameObject[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i]);
                        }
                    }
                }
                else if (obj is List<GameObject>)
                {
                    List<GameObject> objs = (List<GameObject>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i]);
                        }
                    }
                }
                else if (obj is Transform)
                {
                    Add(((Transform)obj).gameObject);
                }
                else if (obj is Transform[])
                {
                    Transform[] objs = (Transform[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i].gameObject);
                        }
                    }
                }
                else if (obj is List<Transform>)
                {
                    List<Transform> objs = (List<Transform>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i].gameObject);
                        }
                    }
                }
                else if (obj is Component)
                {
                    Add(((Component)obj).gameObject);
                }
                else if (obj is Component[])
                {
                    Component[] objs = (Component[])obj;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i].gameObject);
                        }
                    }
                }
                else if (obj is List<Component>)
                {
                    List<Component> objs = (List<Component>)obj;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            Add(objs[i].gameObject);
                        }
                    }
                }
                else if (obj is IList)
                {
                    IList l = (IList)obj;
                    for (int i = 0; i < l.Count; i++)
                    {
                        objects.Add(l[i]);
                    }
                }
                else
                {
                    objects.Add(obj);
                }
            }
        }

        /// <summary>
        /// Chosen over Set(object) when the argument is statically a GameObject[]. Entries are
        /// replaced by their child only when UseChild is on, and that replacement is written into
        /// the caller's array. Null entries are not skipped.
        /// </summary>
        public virtual void Set(GameObject[] obj)
        {
            if (obj != null)
            {
                if (settings.settings.childObject.UseChild)
                {
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i] = settings.settings.childObject.GetChild(obj[i]);
                    }
                }
                gameObjects.AddRange(obj);
            }
        }

        /// <summary>
        /// Find, GetFirst, Get, GetObjects and GetAllAsObjects all delegate to the settings with
        /// this actor. GetContent and the lookups below hand the lists from Get and GetObjects back
        /// to the pools, so they treat each returned list as theirs to release.
        /// </summary>
        public virtual void Find(GameObject user, Schematic schematic)
        {
            settings.settings.Find(this, user, schematic);
        }

        public virtual GameObject GetFirst(Schematic schematic)
        {
            return settings.settings.GetFirst(this, schematic);
        }

        public virtual List<GameObject> Get(Schematic schematic)
        {
            return settings.settings.Get(this, schematic);
        }

        public virtual List<object> GetObjects(Schematic schematic)
        {
            return settings.settings.GetObjects(this, schematic);
        }

        public virtual List<object> GetAllAsObjects(Schematic schematic)
        {
            return settings.settings.GetAllAsObjects(this, schematic);
        }

        public virtual IContent GetContent(Schematic schematic)
        {
            List<GameObject> gameObjects = Get(schematic);
            // The fetched list goes back to the pool right after the content search over the game
            // objects and their children.
            IContent content = gameObjects.GetFirstContent(ComponentScopeSingle.InChildren);
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            // Without content on the game objects, the stored plain objects are tried first, then
            // objects fetched from the settings. The fetched list is returned to the pool on both
            // the found and the not-found path.
            if(content == null)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    content = objects[i].ToContent();
                    if (content != null)
                    {
                        return content;
                    }
                }
                List<object> objects_ = GetObjects(schematic);
                if(objects_ != null)
                {
                    for (int i = 0; i < objects_.Count; i++)
                    {
                        content = objects_[i].ToContent();
                        if (content != null)
                        {
                            Maki.Pooling.ObjectLists.Add(objects_);
                            return content;
                        }
                    }
                    Maki.Pooling.ObjectLists.Add(objects_);
                }
            }
            return content;

        }

        public virtual string GetName(Schematic schematic)
        {
            // Lookup order: the configured actor name, content of the scene objects, stored plain
            // objects, the first non-null game object's name, then fetched objects. An empty
            // string is returned when all of them fail.
            if(settings.setName)
            {
                return (string)settings.actorName.Current;
            }
            if(settings.useSceneObject)
            {
                IContent content = GetContent(schematic);
                if(content != null)
                {
                    return content.GetName();
                }
            }
            if (objects.Count > 0)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    IContent content = objects[i].ToContent();
                    if (content != null)
                    {
                        return content.GetName();
                    }
                }
            }
            List<GameObject> gameObjects = Get(schematic);
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (gameObjects[i] != null)
                {
                    string name = gameObjects[i].name;
                    // The name is read before the list goes back to the pool.
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                    return name;
                }
            }
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            List<object> objects_ = GetObjects(schematic);
            if (objects_ != null)
            {
                for (int i = 0; i < objects_.Count; i++)
                {
                    IContent content = objects_[i].ToContent();
                    if (content != null)
                    {
                        Maki.Pooling.ObjectLists.Add(objects_);
                        return content.GetName();
                    }
                }
                Maki.Pooling.ObjectLists.Add(objects_);
            }
            return "";
        }

        public virtual string GetShortName(Schematic schematic)
        {

            // With scene objects, only their content is used; otherwise plain and fetched objects
            // are tried without looking at game objects. Any miss falls back to GetName, so a
            // configured actor name applies only when no content gives a short name.
            if (settings.useSceneObject)
            {
                IContent content = GetContent(schematic);
                if (content != null)
                {
                    return content.GetShortName();
                }
            }
            else
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    IContent content = objects[i].ToContent();
                    if (content != null)
                    {
                        return content.GetShortName();
                    }
                }
                List<object> objects_ = GetObjects(schematic);
                if (objects_ != null)
                {
                    for (int i = 0; i < objects_.Count; i++)
                    {
                        IContent content = objects_[i].ToContent();
                        if (content != null)
                        {
                            Maki.Pooling.ObjectLists.Add(objects_);
                            return content.GetShortName();
                        }
                    }
                    Maki.Pooling.ObjectLists.Add(objects_);
                }
            }
            return GetName(schematic);
        }

        public virtual void ReplaceCustomTextCodes(Schematic schematic, UIText text)
        {
            // Unlike the lookups, every source is applied in turn to the same text by reference:
            // scene objects first, then stored objects, then fetched ones. Later replacements see
            // text already changed by earlier ones.
            if (settings.useSceneObject)
            {
                List<GameObject> actors = Get(schematic);
                for (int i = 0; i < actors.Count; i++)
                {
                    if (actors[i] != null)
                    {
                        ICustomTextCodes codes = actors[i].GetTextCodes(ComponentScopeSingle.InChildren);
                        if (codes != null)
                        {
                            codes.ReplaceCustomTextCodes(ref text.text, Maki.Game.Variables);
                        }
                    }
                }
                // Returned to the pool only after every scene object has been processed.
                Maki.Pooling.GameObjectLists.Add(actors);
            }
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null)
                {
                    ICustomTextCodes codes = objects[i].ToTextCodes();
                    if (codes != null)
                    {
                        codes.ReplaceCustomTextCodes(ref text.text, Maki.Game.Variables);
                    }
                }
            }
            List<object> objects_ = GetObjects(schematic);
            if (objects_ != null)
            {
                for (int i = 0; i < objects_.Count; i++)
                {
                    ICustomTextCodes codes = objects_[i].ToTextCodes();
                    if (codes != null)
                    {
                        codes.ReplaceCustomTextCodes(ref text.text, Maki.Game.Variables);
                    }
                }
                Maki.Pooling.ObjectLists.Add(objects_);
            }
        }

        public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType, Schematic schematic)
        {
            // Portraits set in the actor settings win when their type matches. Scene objects,
            // stored objects and fetched objects follow; the first portrait found is returned, and
            // null when none is found.
            for (int i = 0; i < settings.portrait.Length; i++)
            {
                if(settings.portrait[i].portraitType.Is(portraitType))
                {
                    return settings.portrait[i];
                }
            }
            if (settings.useSceneObject)
            {
                List<GameObject> actors = Get(schematic);
                for (int i = 0; i < actors.Count; i++)
                {
                    if (actors[i] != null)
                    {
                        IPortrait portrait = ComponentHelper.GetPortrait(portraitType, actors[i]);
                        if (portrait != null)
                        {
                            // The list is released before returning, because the early return
                            // skips the release below.
                            Maki.Pooling.GameObjectLists.Add(actors);
                            return portrait;
                        }
                    }
                }
                Maki.Pooling.GameObjectLists.Add(actors);
            }
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null)
                {
                    IPortrait portrait = ComponentHelper.GetPortrait(portraitType, objects[i]);
                    if (portrait != null)
                    {
                        return portrait;
                    }
                }
            }
            List<object> objects_ = GetObjects(schematic);
            if (objects_ != null)
            {
                for (int i = 0; i < objects_.Count; i++)
                {
                    IPortrait portrait = ComponentHelper.GetPortrait(portraitType, objects_[i]);
                    if (portrait != null)
                    {
                        Maki.Pooling.ObjectLists.Add(objects_);
                        return portrait;
                    }
                }
                Maki.Pooling.ObjectLists.Add(objects_);
            }
            return null;
        }
    }
}
