/*
 * Routes game object instantiation, destruction, scene loading and random numbers through
 * swappable setting objects, so a project can replace Unity's own calls with static methods named
 * by a class string and function strings. UnityWrapper holds one setting per service, each paired
 * with a type-name string that EditorAutoSetup keeps in step. Its static methods take the wrapper
 * from Maki.GameSettings.unityWrapper and forward to the matching setting. Each Custom setting
 * resolves its methods by reflection on first use and falls back to the Unity call with the same
 * arguments when a method is missing or fails. The Unity settings call Unity directly.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Contract for the destroy strategies that UnityWrapper.destroySettings can hold; both
    /// overloads must be implemented.
    /// </summary>
    public abstract class BaseDestroySetting : BaseTypeData
    {
        /// <summary>
        /// Function that is used to destroy a game object.
        /// </summary>
        /// <param name="gameObject">Object that should be destroyed.</param>
        public abstract void Destroy(GameObject gameObject);

        /// <summary>
        /// Function that is used to destroy a game object after a delay.
        /// </summary>
        /// <param name="gameObject">Object that should be destroyed.</param>
        /// <param name="time">Delay in seconds until the object is destroyed.</param>
        public abstract void Destroy(GameObject gameObject, float time);
    }

    /// <summary>
    /// Destroys through static methods found by name on the class named in className. The found
    /// methods are cached in the private fields below.
    /// </summary>
    [EditorSettingInfo("Custom","Use custom functions for destroying game objects.")]
    public class CustomDestroySetting : BaseDestroySetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the destroy functions.", "")]
        [EditorWidth(true)]
        public string className = "";
        [EditorHelp("Destroy Function", "The name of the static function that is used to destroy a game object.\nRequires a 'GameObject' (the object that should be destroyed) as the parameter.\n\npublic static void Destroy(GameObject gameObject)", "")]
        [EditorWidth(true)]
        public string functionName = "";
        [EditorHelp("Destroy Function 2", "The name of the static function that is used to destroy a game object.\nRequires a 'GameObject' (the object that should be destroyed) and a 'float' (the time until the object is destroyed) as parameters.\n\npublic static void Destroy(GameObject gameObject, float time)", "")]
        [EditorWidth(true)]
        public string functionName2 = "";

        /// <summary>
        /// Null means either not yet looked up or not found. Both overloads treat null as a reason
        /// to call Init again.
        /// </summary>
        private MethodInfo function = null;
        private MethodInfo function2 = null;

        /// <summary>
        /// Resolves both methods in one pass, but only while function is still null. Once the
        /// single-argument method is found, later calls skip the lookup, so a function2 that stayed
        /// null keeps the delayed overload on Unity's Destroy. An unknown className leaves both
        /// null, and each later call repeats the type lookup.
        /// </summary>
        private void Init()
        {
            if (function == null)
            {
                Type type = Maki.ReflectionHandler.GetType(className);
                if (type != null)
                {
                    // obj and searchType are passed by ref. searchType is reset to the named class
                    // before each lookup, so every search starts from the same type.
                    object obj = null;
                    Type searchType = type;
                    // The Type array selects the method by its parameter list, here a single
                    // GameObject, matching the signature given in the help text.
                    function = Maki.ReflectionHandler.GetMethod(functionName, new Type[] { typeof(GameObject) }, ref obj, ref searchType);
                    searchType = type;
                    function2 = Maki.ReflectionHandler.GetMethod(functionName2, new Type[] { typeof(GameObject), typeof(float) }, ref obj, ref searchType);
                }
            }
        }

        public override void Destroy(GameObject gameObject)
        {
            if (function == null)
                Init();

            // When the method cannot be found or an invocation throws, Unity's Destroy is used.
            if (function != null)
            {
                try
                {
                    // Invoked with a null target, so the method must be static as the help text
                    // asks.
                    function.Invoke(null, new object[] { gameObject });
                }
                catch (Exception e)
                {
                    // The failure is logged with the class, function name, message and stack
                    // trace, and the object is then destroyed by Unity. The exception does not
                    // reach the caller.
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
            else
                UnityEngine.Object.Destroy(gameObject);
        }

        public override void Destroy(GameObject gameObject, float time)
        {
            if (function2 == null)
                Init();

            // Same rule as the single-argument overload: an unresolved method falls back to Unity's
            // delayed Destroy.
            if (function2 != null)
            {
                try
                {
                    // The delay in seconds is handed on unchanged, so a custom method receives the
                    // same value Unity's Destroy would.
                    function2.Invoke(null, new object[] { gameObject, time });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName2 + "\n" + e.Message + "\n" + e.StackTrace);
                    // The fallback keeps the caller's delay rather than destroying at once.
                    UnityEngine.Object.Destroy(gameObject, time);
                }
            }
            else
                UnityEngine.Object.Destroy(gameObject, time);
        }
    }

    [EditorSettingInfo("Unity", "Uses Unity's game object destruction (GameObject.Destroy).")]
    public class UnityDestroySetting : BaseDestroySetting
    {
        public override void Destroy(GameObject gameObject)
        {
            // Unity's Destroy takes effect after the current Update loop rather than immediately.
            UnityEngine.Object.Destroy(gameObject);
        }

        public override void Destroy(GameObject gameObject, float time)
        {
            UnityEngine.Object.Destroy(gameObject, time);
        }
    }

    /// <summary>
    /// Contract for the instantiation strategies held in UnityWrapper.instantiateSettings; every
    /// overload returns the new object.
    /// </summary>
    public abstract class BaseInstantiateSetting : BaseTypeData
    {
        /// <summary>
        /// Function that is used to instantiate a game object.
        /// </summary>
        /// <param name="prefab">Object that is used to instantiate a game object.</param>
        public abstract GameObject Instantiate(GameObject prefab);

        /// <summary>
        /// Function that is used to instantiate a game object.
        /// </summary>
        /// <param name="prefab">Object that is used to instantiate a game object.</param>
        /// <param name="position">Position for the instantiated object.</param>
        /// <param name="rotation">Rotation for the instantiated object.</param>
        public abstract GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation);

        /// <summary>
        /// Function that is used to instantiate a game object.
        /// </summary>
        /// <param name="prefab">Object that is used to instantiate a game object.</param>
        /// <param name="parent">Parent we want to attach for the instantiated object.</param>
        public abstract GameObject Instantiate(GameObject prefab, Transform parent);
    }

    /// <summary>
    /// Instantiates through up to three static methods on the class named in className, one per
    /// overload. Each method falls back to Unity's Instantiate on its own.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for instantiating game objects.")]
    public class CustomInstantiateSetting : BaseInstantiateSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the instantiation functions.", "")]
        [EditorWidth(true)]
        public string className = "";
        [EditorHelp("Instantiate Function", "The name of the static function that is used to instantiate a game object.\nRequires a 'GameObject' (the prefab) as the parameter.\nRequires to return a 'GameObject' type.\n\npublic static GameObject Instantiate(GameObject prefab)", "")]
        [EditorWidth(true)]
        public string functionName = "";
        [EditorHelp("Instantiate Function 2", "The name of the static function that is used to instantiate a game object.\nRequires a 'GameObject' (the prefab), a 'Vector3' (position) and a 'Quaternion' (rotation) as parameters.\nRequires to return a 'GameObject' type.\n\npublic static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)", "")]
        [EditorWidth(true)]
        public string functionName2 = "";
        [EditorHelp("Instantiate Function 3", "The name of the static function that is used to instantiate a game object.\nRequires a 'GameObject' (the prefab) and a 'Transform' (parent) as parameters.\nRequires to return a 'GameObject' type.\n\npublic static GameObject Instantiate(GameObject prefab, Transform parent)", "")]
        [EditorWidth(true)]
        public string functionName3 = "";

        private MethodInfo function = null;
        private MethodInfo function2 = null;
        private MethodInfo function3 = null;

        /// <summary>
        /// As with the destroy setting, the whole lookup runs only while function is null. A
        /// resolved single-argument method therefore stops later attempts to find function2 or
        /// function3.
        /// </summary>
        private void Init()
        {
            if (function == null)
            {
                Type type = Maki.ReflectionHandler.GetType(className);
                if (type != null)
                {
                    object obj = null;
                    Type searchType = type;
                    function = Maki.ReflectionHandler.GetMethod(functionName, new Type[] { typeof(GameObject) }, ref obj, ref searchType);
                    searchType = type;
                    // Each of the three lookups starts again from the named class. The Type arrays
                    // choose the overload by its exact parameter list.
                    function2 = Maki.ReflectionHandler.GetMethod(functionName2, new Type[] { typeof(GameObject), typeof(Vector3), typeof(Quaternion) }, ref obj, ref searchType);
                    searchType = type;
                    function3 = Maki.ReflectionHandler.GetMethod(functionName3, new Type[] { typeof(GameObject), typeof(Transform) }, ref obj, ref searchType);
                }
            }
        }

        public override GameObject Instantiate(GameObject prefab)
        {

            if (function == null)
                Init();

            if (function != null)
            {
                try
                {
                    // A result that is not a GameObject, including null, is not returned. Control
                    // then falls through to Unity's Instantiate of the same prefab.
                    object result = function.Invoke(null, new object[] { prefab });
                    if (result is GameObject)
                        return (GameObject)result;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }

            // Reached when no method was resolved, when the call threw, or when it returned no
            // GameObject.
            return UnityEngine.Object.Instantiate(prefab);
        }

        public override GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {

            if (function2 == null)
                Init();

            if (function2 != null)
            {
                try
                {
                    // position and rotation are structs and are boxed into the argument array.
                    object result = function2.Invoke(null, new object[] { prefab, position, rotation });
                    if (result is GameObject)
                        return (GameObject)result;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName2 + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }

            // Used for the same three cases as the single-argument overload, with the caller's
            // position and rotation.
            return UnityEngine.Object.Instantiate(prefab, position, rotation);
        }

        public override GameObject Instantiate(GameObject prefab, Transform parent)
        {

            if (function3 == null)
                Init();

            if (function3 != null)
            {
                try
                {
                    // parent may be null. It is handed to the custom method as given.
                    object result = function3.Invoke(null, new object[] { prefab, parent });
                    if (result is GameObject)
                        return (GameObject)result;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName3 + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }

            // Unity's fallback attaches the copy under parent.
            return UnityEngine.Object.Instantiate(prefab, parent);
        }
    }

    [EditorSettingInfo("Unity", "Uses Unity's game object instantiation (GameObject.Intantiate).")]
    public class UnityInstantiateSetting : BaseInstantiateSetting
    {
        public override GameObject Instantiate(GameObject prefab)
        {
            return UnityEngine.Object.Instantiate(prefab);
        }

        public override GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return UnityEngine.Object.Instantiate(prefab, position, rotation);
        }

        public override GameObject Instantiate(GameObject prefab, Transform parent)
        {
            return UnityEngine.Object.Instantiate(prefab, parent);
        }
    }

    /// <summary>
    /// Contract for random number strategies held in UnityWrapper.randomNumberSettings.
    /// </summary>
    public abstract class BaseRandomNumberSetting : BaseTypeData
    {
        /// <summary>
        /// Function that is used to generate random integer values.
        /// </summary>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maximum value.</param>
        public abstract int Range(int min, int max);

        /// <summary>
        /// Function that is used to generate random float values.
        /// </summary>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maximum value.</param>
        public abstract float Range(float min, float max);
    }

    /// <summary>
    /// Generates random numbers through static methods on the class named in className. It falls
    /// back to UnityEngine.Random per overload.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for random number genration.")]
    public class CustomRandomNumberSetting : BaseRandomNumberSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the random number generation functions.", "")]
        [EditorWidth(true)]
        public string className = "";
        [EditorHelp("Random Int Function", "The name of the static function that is used to generate a random integer value.\nRequires two 'int' (min, max) parameters and must return an 'int' value.\n\npublic static int Range(int min, int max)", "")]
        [EditorWidth(true)]
        public string functionIntName = "";
        [EditorHelp("Random Float Function", "The name of the static function that is used to generate a random float value.\nRequires two 'float' (min, max) parameters and must return a 'float' value.\n\npublic static float Range(float min, float max)", "")]
        [EditorWidth(true)]
        public string functionFloatName = "";

        private MethodInfo functionInt = null;
        private MethodInfo functionFloat = null;

        /// <summary>
        /// The lookup runs only while functionInt is null. Once the int method is found, a missing
        /// float method is not searched for again.
        /// </summary>
        private void Init()
        {
            if (functionInt == null)
            {
                Type type = Maki.ReflectionHandler.GetType(className);
                if (type != null)
                {
                    object obj = null;
                    Type searchType = type;
                    functionInt = Maki.ReflectionHandler.GetMethod(functionIntName, new Type[] { typeof(int), typeof(int) }, ref obj, ref searchType);
                    searchType = type;
                    functionFloat = Maki.ReflectionHandler.GetMethod(functionFloatName, new Type[] { typeof(float), typeof(float) }, ref obj, ref searchType);
                }
            }
        }

        public override int Range(int min, int max)
        {
            if (functionInt == null)
                Init();

            if (functionInt != null)
            {
                try
                {
                    // The unboxing cast needs the method to return exactly int. Any other return
                    // type throws InvalidCastException, which the catch below logs before falling
                    // back; so does a null result.
                    return (int)functionInt.Invoke(null, new object[] { min, max });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionIntName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }

            // Unity's integer Range excludes max, e.g. Range(0, 3) gives 0, 1 or 2. A custom
            // method may treat max differently.
            return UnityEngine.Random.Range(min, max);
        }

        public override float Range(float min, float max)
        {
            if (functionFloat == null)
                Init();

            if (functionFloat != null)
            {
                try
                {
                    // Same rule as the int overload: only a boxed float unboxes. A method
                    // returning double ends in the catch.
                    return (float)functionFloat.Invoke(null, new object[] { min, max });
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionFloatName + "\n" + e.Message + "\n" + e.StackTrace);
                }
            }

            // Unity's float Range includes both ends, unlike the integer overload.
            return UnityEngine.Random.Range(min, max);
        }
    }

    [EditorSettingInfo("Unity", "Uses Unity's random number genration (Random.Range).")]
    public class UnityRandomNumberSetting : BaseRandomNumberSetting
    {
        public override int Range(int min, int max)
        {
            // max is exclusive here, e.g. Range(1, 7) gives 1 to 6.
            return UnityEngine.Random.Range(min, max);
        }

        public override float Range(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }

    /// <summary>
    /// Contract for scene loading strategies held in UnityWrapper.loadSceneSettings.
    /// </summary>
    public abstract class BaseLoadSceneSetting : BaseTypeData
    {
        /// <summary>
        /// Function that is used to load scenes.
        /// </summary>
        /// <param name="sceneName">Name of the scene that should be loaded.</param>
        /// <param name="mode">Scene load mode.</param>
        public abstract void LoadScene(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode);

        /// <summary>
        /// Function that is used to load scenes asynchronously.
        /// </summary>
        /// <param name="sceneName">Name of the scene that should be loaded.</param>
        /// <param name="mode">Scene load mode.</param>
        public abstract void LoadSceneAsync(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode);
    }

    /// <summary>
    /// Loads scenes through static methods on the class named in className. Both methods take a
    /// scene name and a LoadSceneMode.
    /// </summary>
    [EditorSettingInfo("Custom", "Use custom functions for loading scenes.")]
    public class CustomLoadSceneSetting : BaseLoadSceneSetting
    {
        [EditorHelp("Class Name", "The name of the class that contains the destroy functions.", "")]
        [EditorWidth(true)]
        public string className = "";
        [EditorHelp("Load Scene Function", "The name of the static function that is used to load a scene.\nRequires a 'string' (scene name) and a 'LoadSceneMode' as parameters.\n\npublic static void LoadScene(string sceneName, LoadSceneMode mode)", "")]
        [EditorWidth(true)]
        public string functionName = "";
        [EditorHelp("Load Scene Async Function", "The name of the static function that is used to load a scene asynchronously.\nRequires a 'string' (scene name) and a 'LoadSceneMode' as parameters.\n\npublic static void LoadSceneAsync(string sceneName, LoadSceneMode mode)", "")]
        [EditorWidth(true)]
        public string asyncFunctionName = "";

        private MethodInfo function = null;
        private MethodInfo asyncFunction = null;

        /// <summary>
        /// The lookup runs only while function is null. Once the synchronous method is found,
        /// asyncFunction is not searched for again.
        /// </summary>
        private void Init()
        {
            if (function == null)
            {
                Type type = Maki.ReflectionHandler.GetType(className);
                if (type != null)
                {
                    object obj = null;
                    Type searchType = type;
                    // Both lookups use the same parameter list, so the two functions differ only
                    // by name.
                    function = Maki.ReflectionHandler.GetMethod(functionName, new Type[] { typeof(string), typeof(UnityEngine.SceneManagement.LoadSceneMode) }, ref obj, ref searchType);
                    searchType = type;
                    asyncFunction = Maki.ReflectionHandler.GetMethod(asyncFunctionName, new Type[] { typeof(string), typeof(UnityEngine.SceneManagement.LoadSceneMode) }, ref obj, ref searchType);
                }
            }
        }

        public override void LoadScene(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (function == null)
                Init();

            // With no resolved method the call falls back to SceneManager.
            if (function != null)
            {
                try
                {
                    // Whatever the custom method returns is ignored.
                    function.Invoke(null, new object[] { sceneName, mode });
                    return;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message + "\n" + e.StackTrace);
                    // After a failed custom call the scene is still loaded synchronously with the
                    // same name and mode.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, mode);
                    return;
                }
            }
            else
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, mode);
        }

        public override void LoadSceneAsync(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (asyncFunction == null)
                Init();

            // With no resolved async method the call falls back to SceneManager.
            if (asyncFunction != null)
            {
                try
                {
                    // The custom method's return value is discarded. The fallback's AsyncOperation
                    // is not returned either, so the caller cannot track the load's progress
                    // through this call.
                    asyncFunction.Invoke(null, new object[] { sceneName, mode });
                    return;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Method call failed (" + className + "): " + asyncFunctionName + "\n" + e.Message + "\n" + e.StackTrace);
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, mode);
                    return;
                }
            }
            else
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, mode);
        }
    }

    [EditorSettingInfo("Unity", "Uses Unity's scene loads (SceneManager.LoadScene).")]
    public class UnityLoadSceneSetting : BaseLoadSceneSetting
    {
        public override void LoadScene(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, mode);
        }

        public override void LoadSceneAsync(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, mode);
        }
    }

    /// <summary>
    /// Project-wide choice of the four services. Each string names a setting class and the field
    /// after it holds the live instance; EditorAutoSetup replaces that instance when the two
    /// disagree.
    /// </summary>
    public class UnityWrapper : BaseData
    {
        /// <summary>
        /// Taken from Maki.GameSettings.unityWrapper on a static call, again when a newly loaded
        /// project brings other settings.
        /// </summary>
        private static UnityWrapper instance = null;

        [EditorHelp("Instantiate Type", "Select how game objects will be instantiated:", "")]
        [EditorInfo(settingBaseType = typeof(BaseInstantiateSetting), settingAutoSetup = "instantiateSettings")]
        [EditorTitleLabel("Instantiate Game Object")]
        public string instantiateType = typeof(UnityInstantiateSetting).ToString();
        /// <summary>
        /// Defaults to the Unity strategy, matching the default of instantiateType.
        /// </summary>
        public BaseInstantiateSetting instantiateSettings = new UnityInstantiateSetting();

        [EditorHelp("Destroy Type", "Select how game objects will be destroyed:", "")]
        [EditorInfo(settingBaseType = typeof(BaseDestroySetting), settingAutoSetup = "destroySettings")]
        [EditorTitleLabel("Destroy Game Object")]
        [EditorSeparator]
        public string destroyType = typeof(UnityDestroySetting).ToString();
        public BaseDestroySetting destroySettings = new UnityDestroySetting();

        [EditorHelp("Scene Load Type", "Select how scenes will be loaded:", "")]
        [EditorInfo(settingBaseType = typeof(BaseLoadSceneSetting), settingAutoSetup = "loadSceneSettings")]
        [EditorTitleLabel("Load Scene")]
        [EditorSeparator]
        public string loadSceneType = typeof(UnityLoadSceneSetting).ToString();
        public BaseLoadSceneSetting loadSceneSettings = new UnityLoadSceneSetting();

        [EditorHelp("Random Number Type", "Select how random numbers will be generated:", "")]
        [EditorInfo(settingBaseType = typeof(BaseRandomNumberSetting), settingAutoSetup = "randomNumberSettings")]
        [EditorTitleLabel("Random Number Generation")]
        [EditorSeparator]
        public string randomNumberType = typeof(UnityRandomNumberSetting).ToString();
        public BaseRandomNumberSetting randomNumberSettings = new UnityRandomNumberSetting();

        /// <summary>
        /// fieldName picks which of the four pairs to reconcile; any other name does nothing. Each
        /// branch reads the old setting's data, creates the named class and copies the data in. If
        /// creation gives no instance of the base type, the Unity setting is used and the type
        /// string is rewritten to it.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
            if ("instantiateSettings" == fieldName)
            {
                if (!instantiateSettings.IsType(instantiateType))
                {
                    DataObject data = instantiateSettings.GetData();
                    // The base type argument lets the reflection handler reject classes that do
                    // not derive from BaseInstantiateSetting. Such a result fails the is test
                    // below.
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(instantiateType, typeof(BaseInstantiateSetting));

                    if (obj is BaseInstantiateSetting)
                    {
                        instantiateSettings = (BaseInstantiateSetting)obj;
                        instantiateSettings.SetData(data);
                    }
                    else
                    {
                        instantiateSettings = new UnityInstantiateSetting();
                        instantiateSettings.SetData(data);
                        instantiateType = instantiateSettings.GetType().ToString();
                    }
                }
            }
            else if ("destroySettings" == fieldName)
            {
                if (!destroySettings.IsType(destroyType))
                {
                    DataObject data = destroySettings.GetData();
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(destroyType, typeof(BaseDestroySetting));

                    if (obj is BaseDestroySetting)
                    {
                        destroySettings = (BaseDestroySetting)obj;
                        destroySettings.SetData(data);
                    }
                    else
                    {
                        destroySettings = new UnityDestroySetting();
                        destroySettings.SetData(data);
                        destroyType = destroySettings.GetType().ToString();
                    }
                }
            }
            else if ("loadSceneSettings" == fieldName)
            {
                if (!loadSceneSettings.IsType(loadSceneType))
                {
                    DataObject data = loadSceneSettings.GetData();
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(loadSceneType, typeof(BaseLoadSceneSetting));

                    if (obj is BaseLoadSceneSetting)
                    {
                        loadSceneSettings = (BaseLoadSceneSetting)obj;
                        loadSceneSettings.SetData(data);
                    }
                    else
                    {
                        loadSceneSettings = new UnityLoadSceneSetting();
                        loadSceneSettings.SetData(data);
                        loadSceneType = loadSceneSettings.GetType().ToString();
                    }
                }
            }
            else if ("randomNumberSettings" == fieldName)
            {
                if (!randomNumberSettings.IsType(randomNumberType))
                {
                    DataObject data = randomNumberSettings.GetData();
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(randomNumberType, typeof(BaseRandomNumberSetting));

                    if (obj is BaseRandomNumberSetting)
                    {
                        randomNumberSettings = (BaseRandomNumberSetting)obj;
                        randomNumberSettings.SetData(data);
                    }
                    else
                    {
                        randomNumberSettings = new UnityRandomNumberSetting();
                        randomNumberSettings.SetData(data);
                        randomNumberType = randomNumberSettings.GetType().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// The reference check runs on every call, so a replaced settings object takes over at
        /// once. Maki.GameSettings.unityWrapper must be set, since instance is used without a null
        /// check.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            return instance.instantiateSettings.Instantiate(prefab);
        }

        public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            return instance.instantiateSettings.Instantiate(prefab, position, rotation);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            return instance.instantiateSettings.Instantiate(prefab, parent);
        }

        /// <summary>
        /// Forwards to the chosen destroy setting. With the Custom setting, the object is still
        /// destroyed by Unity if the custom method fails.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            instance.destroySettings.Destroy(gameObject);
        }

        public static void Destroy(GameObject gameObject, float time)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            instance.destroySettings.Destroy(gameObject, time);
        }

        /// <summary>
        /// Forwards synchronously. Which scene system runs depends on loadSceneSettings.
        /// </summary>
        public static void LoadScene(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            instance.loadSceneSettings.LoadScene(sceneName, mode);
        }

        /// <summary>
        /// Nothing is returned, so callers get no handle on the load's progress.
        /// </summary>
        public static void LoadSceneAsync(string sceneName, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            instance.loadSceneSettings.LoadSceneAsync(sceneName, mode);
        }

        /// <summary>
        /// With the Unity strategy max is exclusive, e.g. Range(0, 10) gives 0 to 9.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            return instance.randomNumberSettings.Range(min, max);
        }

        /// <summary>
        /// The float overload is picked by the argument types, e.g. Range(0f, 1f) rather than
        /// Range(0, 1).
        /// </summary>
        public static float Range(float min, float max)
        {
            if (instance != Maki.GameSettings.unityWrapper)
                instance = Maki.GameSettings.unityWrapper;

            return instance.randomNumberSettings.Range(min, max);
        }
    }
}
