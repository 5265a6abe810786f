/*
 * Static lookup and conversion helpers that turn loosely typed values (GameObjects, Components,
 * navigation bar points, interfaces) into GameObjects, variable handlers, content, portraits, text
 * codes and other interfaces, and that fetch Unity components within a chosen part of the
 * hierarchy. Most conversions try direct type checks in a fixed order and then fall back to the
 * delegate lists on MakiExtensionCalls, returning the first non-null result. Lookups take one of
 * two scope enums: ComponentScopeSingle picks where a single lookup happens, while ComponentScope
 * adds All variants that return every match, and ToSingleScope, FromSingleScope and IsSingleScope
 * convert between them. Lookups by name resolve the type through Maki.ReflectionHandler first and
 * give null or an empty list when it cannot be resolved. The remaining helpers act on what they
 * find: playing sounds, starting or stopping particle and visual effects (optionally after a
 * coroutine delay), and toggling visibility or enabled state.
 */
namespace VeldaRia.Makinom {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.VFX;
    using VeldaRia.Makinom.UI;

    /// <summary>
    /// All members are static, and many are extension methods on object, GameObject or
    /// List&lt;GameObject&gt;, so callers can chain them directly on scene values.
    /// </summary>
    public static class ComponentHelper {
		
		/// <summary>
		/// Searches below the component's own GameObject but never on it. Each direct child's
		/// subtree is queried in child index order, and the first child whose subtree holds a T
		/// wins. With no children the loop does not run and default(T) is returned.
		/// </summary>
		public static T GetComponentOnlyInChildren<T>( this Component component ) {
			for ( int i = 0; i < component.transform.childCount; i ++ ) {
				T value = component.transform.GetChild( i ).GetComponentInChildren<T>();
				if ( value != null ) {
					return value;
				}
			}
			return default( T );
		}

        /// <summary>
        /// The cast matters for Unity objects. Comparing as UnityEngine.Object uses Unity's
        /// overloaded equality, which treats a destroyed object as null. A plain object comparison
        /// would still report a destroyed GameObject as alive because the managed reference is not
        /// null.
        /// </summary>
        public static bool IsAlive( this object obj ) {
            if ( obj is UnityEngine.Object ) {
                return (UnityEngine.Object)obj != (UnityEngine.Object)null;
            }
            else {
                return obj != null;
            }
        }

        /// <summary>
        /// Skips null and destroyed entries, since Unity's == treats destroyed objects as null, and
        /// returns the first live GameObject in list order, or null when none is left.
        /// </summary>
        public static GameObject GetFirstObject( List<GameObject> list ) {
			for ( int i = 0; i < list.Count; i ++ ) {
				if ( list[i] != null ) {
					return list[i];
				}
			}
			return null;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match decides the result. A
        /// NavigationBarPoint resolves recursively: its PointObject is tried first and its Content
        /// only when that gives no GameObject. For that type no extension hook runs on the point
        /// itself.
        /// </summary>
        public static GameObject ToGameObject( this object value ) {
            if ( value is GameObject ) {
                return ( GameObject )value;
            }
            else if ( value is Component ) {
                return ( ( Component )value ).gameObject;
            }
            else if ( value is Transform ) {
                return ( ( Transform )value ).gameObject;
            }
            else if ( value is NavigationBarPoint ) {
                NavigationBarPoint barPoint = ( NavigationBarPoint )value;
                GameObject result = ComponentHelper.ToGameObject( barPoint.PointObject );
                if ( result != null ) {
                    return result;
                }
                else {
                    return ComponentHelper.ToGameObject( barPoint.Content );
                }
            }
            // Values of any other type go to the registered ToGameObject hooks in list order, and
            // the first non-null GameObject wins. With no hooks registered the result is null.
            for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_ToGameObject.Count; i ++ ) {
                GameObject result = MakiExtensionCalls.ComponentHelper_ToGameObject[i]( value );
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike most helpers here this is not an extension method. A value that already
        /// implements IInputID is returned unchanged. Anything else is first turned into a
        /// GameObject, and the first IInputID on that object or its children is returned.
        /// </summary>
        public static IInputID ToInputID( object value ) {
            if ( value is IInputID ) {
                return ( IInputID )value;
            }
            else {
                GameObject target = ComponentHelper.ToGameObject( value );
                if ( target != null ) {
					return target.GetComponentInChildren<IInputID>();
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sources are tried from most direct to least: the handler itself, an IVariableSource, an
        /// ObjectVariablesComponent's Handler, then a search from the owning GameObject through
        /// ObjectVariablesComponent.GetInChildren.
        /// </summary>
        public static VariableHandler ToVariableHandler( this object value ) {
            if ( value is VariableHandler ) {
                return ( VariableHandler )value;
            }
            else if ( value is IVariableSource ) {
                return ( ( IVariableSource )value ).Variables;
            }
            else if ( value is VeldaRia.Makinom.Components.ObjectVariablesComponent ) {
                return ( ( VeldaRia.Makinom.Components.ObjectVariablesComponent )value ).Handler;
            }
            else if ( value is GameObject ) {
                return VeldaRia.Makinom.Components.ObjectVariablesComponent.GetInChildren( ( GameObject )value );
            }
            else if ( value is Component ) {
                return VeldaRia.Makinom.Components.ObjectVariablesComponent.GetInChildren( ( ( Component )value ).gameObject );
            }
            else if ( value is Transform ) {
                return VeldaRia.Makinom.Components.ObjectVariablesComponent.GetInChildren( ( ( Transform )value ).gameObject );
            }
            else if ( value is NavigationBarPoint ) {
                NavigationBarPoint barPoint = ( NavigationBarPoint )value;
                VariableHandler result = ComponentHelper.ToVariableHandler( barPoint.PointObject );
                if ( result != null ) {
                    return result;
                }
                else {
                    return ComponentHelper.ToVariableHandler( barPoint.Content );
                }
            }
            // Reached only by values of types not handled above, and the registered hooks are
            // tried in order.
            for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_ToVariableHandler.Count; i ++ ) {
                VariableHandler result = MakiExtensionCalls.ComponentHelper_ToVariableHandler[i]( value );
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when a sound was handed on. Only the object itself is searched, not
        /// its children or parents.
        /// </summary>
        public static bool PlayOneShot( GameObject gameObject, AudioClip clip, float volume ) {
            if ( gameObject != null ) {
                VeldaRia.Makinom.Components.SoundChannelComponent soundChannelComponent = gameObject.GetComponent<VeldaRia.Makinom.Components.SoundChannelComponent>();
                // A SoundChannelComponent takes precedence, and its own return value is passed
                // through to the caller.
                if ( soundChannelComponent != null ) {
                    return soundChannelComponent.PlayOneShot( clip, volume );
                }
                else {
                    AudioSource audioSource = gameObject.GetComponent<AudioSource>();
                    if ( audioSource != null ) {
                        // A plain AudioSource gets the volume scaled by the global sound volume,
                        // so 0.5 with SoundVolume 0.8 plays at 0.4.
                        audioSource.PlayOneShot( clip, volume * Maki.Audio.SoundVolume );
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the caller's list in place. Unity's list overloads refill the list they are given,
        /// so earlier contents are replaced rather than extended. The false passed to the parent
        /// searches skips inactive parents.
        /// </summary>
        public static void Get<T>( ref List<T> list, GameObject gameObject, InteractionRaycastUse use, bool fromRoot ) {
            // With fromRoot the search starts at the top of the hierarchy, so for OnlyHit the
            // components on the root are checked instead of those on the hit object.
            if ( fromRoot ) {
                gameObject = gameObject.transform.root.gameObject;
            }
            if ( use == InteractionRaycastUse.OnlyHit ) {
                gameObject.GetComponents<T>( list );
            }
            else if ( InteractionRaycastUse.InChildren == use ) {
                gameObject.GetComponentsInChildren<T>( list );
            }
            else if ( InteractionRaycastUse.InParent == use ) {
                gameObject.GetComponentsInParent<T>( false, list );
            }
            else if ( InteractionRaycastUse.InChildrenFirst == use ) {
                gameObject.GetComponentsInChildren<T>( list );
                if ( list.Count == 0 ) {
                    gameObject.GetComponentsInParent<T>( false, list );
                }
            }
            else if ( InteractionRaycastUse.InParentFirst == use ) {
                gameObject.GetComponentsInParent<T>( false, list );
                if ( list.Count == 0 ) {
                    gameObject.GetComponentsInChildren<T>( list );
                }
            }
            else if ( InteractionRaycastUse.All == use ) {
                gameObject.GetComponentsInChildren<T>( list );
                List<T> parentList = new List<T>();
                gameObject.GetComponentsInParent<T>( false, parentList );
                list.AddRange( parentList );
            }
        }

        /// <summary>
        /// Resolution relies entirely on the registered hooks. Without any, every call returns
        /// null.
        /// </summary>
        public static VeldaRia.Makinom.IMovementComponent GetMovementComponent( object value ) {
            for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_GetMovementComponent.Count; i ++ ) {
                VeldaRia.Makinom.IMovementComponent result = MakiExtensionCalls.ComponentHelper_GetMovementComponent[i]( value );
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// FromRoot climbs to the hierarchy root and then searches down, so it can find components
        /// on siblings or on branches above the given object. A null object or an unmatched scope
        /// gives default(T).
        /// </summary>
        public static T Get<T>( this GameObject gameObject, ComponentScopeSingle scope ) where T : class {
            if ( gameObject != null ) {
                if ( scope == ComponentScopeSingle.InObject ) {
                    return gameObject.GetComponent<T>();
                }
                else if ( ComponentScopeSingle.InChildren == scope ) {
                    return gameObject.GetComponentInChildren<T>();
                }
                else if ( ComponentScopeSingle.InParent == scope ) {
                    return gameObject.GetComponentInParent<T>();
                }
                else if ( ComponentScopeSingle.FromRoot == scope ) {
                    return gameObject.transform.root.GetComponentInChildren<T>();
                }
            }
            return default(T);
        }

        /// <summary>
        /// The first live entry decides the result. Its lookup is returned even when it finds
        /// nothing, and later entries are not tried. The name-based overload below keeps searching.
        /// </summary>
        public static T Get<T>( this List<GameObject> list, ComponentScopeSingle scope ) where T : class {
            if ( list != null ) {
				for ( int i = 0; i < list.Count; i ++ ) {
					if ( list[i] != null ) {
						if ( scope == ComponentScopeSingle.InObject ) {
							return list[i].GetComponent<T>();
						}
						else if ( ComponentScopeSingle.InChildren == scope ) {
							return list[i].GetComponentInChildren<T>();
						}
						else if ( ComponentScopeSingle.InParent == scope ) {
							return list[i].GetComponentInParent<T>();
						}
						else if ( ComponentScopeSingle.FromRoot == scope ) {
							return list[i].transform.root.GetComponentInChildren<T>();
						}
					}
				}
            }
            return default(T);
        }

        /// <summary>
        /// The name is resolved to a Component type or interface before any search. When it does
        /// not resolve, the result is null whatever the scope.
        /// </summary>
        public static Component Get( GameObject gameObject, ComponentScopeSingle scope, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    if ( scope == ComponentScopeSingle.InObject ) {
                        return gameObject.GetComponent( componentType );
                    }
                    else if ( ComponentScopeSingle.InChildren == scope ) {
                        return gameObject.GetComponentInChildren( componentType );
                    }
                    else if ( ComponentScopeSingle.InParent == scope ) {
                        return gameObject.GetComponentInParent( componentType );
                    }
                    else if ( ComponentScopeSingle.FromRoot == scope ) {
                        return gameObject.transform.root.GetComponentInChildren( componentType );
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the generic list overload, an entry whose lookup finds nothing does not end the
        /// search. The next live entry is tried, so the result is the first match across the list.
        /// </summary>
        public static Component Get( List<GameObject> list, ComponentScopeSingle scope, string componentName ) {
            if ( list != null ) {
                for ( int i = 0; i < list.Count; i ++ ) {
                    if ( list[i] != null ) {
                        Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                        if ( componentType != null ) {
                            Component result = null;
                            if ( scope == ComponentScopeSingle.InObject ) {
                                result = list[i].GetComponent( componentType );
                            }
                            else if ( ComponentScopeSingle.InChildren == scope ) {
                                result = list[i].GetComponentInChildren( componentType );
                            }
                            else if ( ComponentScopeSingle.InParent == scope ) {
                                result = list[i].GetComponentInParent( componentType );
                            }
                            else if ( ComponentScopeSingle.FromRoot == scope ) {
                                result = list[i].transform.root.GetComponentInChildren( componentType );
                            }
                            if ( result != null ) {
                                return result;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True only for the four scopes that return one component. The All variants give false,
        /// which is how EmitParticles chooses between GetSingle and GetAll.
        /// </summary>
        public static bool IsSingleScope( this ComponentScope scope ) {
			return ComponentScope.Single == scope || ComponentScope.InChildren == scope || ComponentScope.InParent == scope || ComponentScope.FromRoot == scope;
        }

        /// <summary>
        /// Collapses each single/All pair onto one single scope. For example, both InParent and
        /// AllInParent become ComponentScopeSingle.InParent, so the All information is lost. Any
        /// value not listed falls back to InObject.
        /// </summary>
        public static ComponentScopeSingle ToSingleScope( ComponentScope scope ) {
            if ( ComponentScope.Single == scope || ComponentScope.All == scope ) {
                return ComponentScopeSingle.InObject;
            }
            else if ( ComponentScope.InChildren == scope || ComponentScope.AllInChildren == scope ) {
                return ComponentScopeSingle.InChildren;
            }
            else if ( ComponentScope.InParent == scope || ComponentScope.AllInParent == scope ) {
                return ComponentScopeSingle.InParent;
            }
            else if ( ComponentScope.FromRoot == scope || ComponentScope.AllFromRoot == scope ) {
                return ComponentScopeSingle.FromRoot;
            }
            return ComponentScopeSingle.InObject;
        }

        /// <summary>
        /// Maps only onto the single variants of ComponentScope, never onto an All variant, so a
        /// round trip through ToSingleScope can turn All into Single.
        /// </summary>
        public static ComponentScope FromSingleScope( this ComponentScopeSingle scope ) {
            if ( scope == ComponentScopeSingle.InObject ) {
                return ComponentScope.Single;
            }
            else if ( ComponentScopeSingle.InChildren == scope ) {
                return ComponentScope.InChildren;
            }
            else if ( ComponentScopeSingle.InParent == scope ) {
                return ComponentScope.InParent;
            }
            else if ( ComponentScopeSingle.FromRoot == scope ) {
                return ComponentScope.FromRoot;
            }
            return ComponentScope.Single;
        }

        /// <summary>
        /// Handles only the four single scopes. Passing an All variant falls through the switch and
        /// returns null, the same as for a null object.
        /// </summary>
        public static T GetSingle<T>( this GameObject gameObject, ComponentScope scope ) where T : class {
            if ( gameObject != null ) {
                switch ( scope ) {
                    case ComponentScope.Single:
                        return gameObject.GetComponent<T>();

                    case ComponentScope.InChildren:
                        return gameObject.GetComponentInChildren<T>();

                    case ComponentScope.InParent:
                        return gameObject.GetComponentInParent<T>();

                    case ComponentScope.FromRoot:
                        return gameObject.transform.root.GetComponentInChildren<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// No null check is made on gameObject here. An unmatched scope leaves result null, which
        /// callers such as GetContent and EnableComponents test before looping.
        /// </summary>
        public static T[] GetAll<T>( GameObject gameObject, ComponentScopeSingle scope ) where T : class {
			T[] result = null;
			if ( scope == ComponentScopeSingle.InObject ) {
				result = gameObject.GetComponents<T>();
			}
			else if ( ComponentScopeSingle.InChildren == scope ) {
				result = gameObject.GetComponentsInChildren<T>();
			}
			else if ( ComponentScopeSingle.InParent == scope ) {
				result = gameObject.GetComponentsInParent<T>();
			}
			else if ( ComponentScopeSingle.FromRoot == scope ) {
				result = gameObject.transform.root.GetComponentsInChildren<T>();
			}
            return result;
        }

        /// <summary>
        /// The counterpart of GetSingle, it handles only the All variants. A single scope returns
        /// null rather than an array.
        /// </summary>
        public static T[] GetAll<T>( this GameObject gameObject, ComponentScope scope ) where T : class {
            if ( gameObject != null ) {
                switch ( scope ) {
                    case ComponentScope.All:
                        return gameObject.GetComponents<T>();

                    case ComponentScope.AllInChildren:
                        return gameObject.GetComponentsInChildren<T>();

                    case ComponentScope.AllInParent:
                        return gameObject.GetComponentsInParent<T>();

                    case ComponentScope.AllFromRoot:
                        return gameObject.transform.root.GetComponentsInChildren<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// Type resolution happens first. Like the generic GetSingle, All variants return null.
        /// </summary>
        public static Component GetSingle( this GameObject gameObject, ComponentScope scope, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    switch ( scope ) {
                        case ComponentScope.Single:
                            return gameObject.GetComponent( componentType );

                        case ComponentScope.InChildren:
                            return gameObject.GetComponentInChildren( componentType );

                        case ComponentScope.InParent:
                            return gameObject.GetComponentInParent( componentType );

                        case ComponentScope.FromRoot:
                            return gameObject.transform.root.GetComponentInChildren( componentType );
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null object, an unresolved name or a single scope. Otherwise it
        /// returns Unity's array, which may be empty.
        /// </summary>
        public static Component[] GetAll( this GameObject gameObject, ComponentScope scope, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    switch ( scope ) {
                        case ComponentScope.All:
                            return gameObject.GetComponents( componentType );

                        case ComponentScope.AllInChildren:
                            return gameObject.GetComponentsInChildren( componentType );

                        case ComponentScope.AllInParent:
                            return gameObject.GetComponentsInParent( componentType );

                        case ComponentScope.AllFromRoot:
                            return gameObject.transform.root.GetComponentsInChildren( componentType );
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns a list, empty for a null list, and never null. Null entries are skipped.
        /// Single scopes add at most one component per entry and All scopes add every match, so two
        /// objects with two T each give four results under All.
        /// </summary>
        public static List<T> Get<T>( this List<GameObject> list, ComponentScope scope ) where T : class {
            List<T> result = new List<T>();
            if ( list != null ) {
				for ( int i = 0; i < list.Count; i ++ ) {
					if ( list[i] != null ) {
						if ( scope == ComponentScope.Single ) {
							T component = list[i].GetComponent<T>();
							if ( component != null ) {
								result.Add( component );
							}
						}
						else if ( ComponentScope.InChildren == scope ) {
							T component = list[i].GetComponentInChildren<T>();
							if ( component != null ) {
								result.Add( component );
							}
						}
						else if ( ComponentScope.InParent == scope ) {
							T component = list[i].GetComponentInParent<T>();
							if ( component != null ) {
								result.Add( component );
							}
						}
						else if ( ComponentScope.FromRoot == scope ) {
							T component = list[i].transform.root.GetComponentInChildren<T>();
							if ( component != null ) {
								result.Add( component );
							}
						}
						else if ( ComponentScope.All == scope ) {
							result.AddRange( list[i].GetComponents<T>() );
						}
						else if ( ComponentScope.AllInChildren == scope ) {
							result.AddRange( list[i].GetComponentsInChildren<T>() );
						}
						else if ( ComponentScope.AllInParent == scope ) {
							result.AddRange( list[i].GetComponentsInParent<T>() );
						}
						else if ( ComponentScope.AllFromRoot == scope ) {
							result.AddRange( list[i].transform.root.GetComponentsInChildren<T>() );
						}
					}
				}
            }
            return result;
        }

        /// <summary>
        /// The type is resolved once for the whole list. An unresolved name yields an empty list
        /// rather than null.
        /// </summary>
        public static List<Component> Get( this List<GameObject> list, ComponentScope scope, string componentName ) {
            List<Component> result = new List<Component>();
            if ( list != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    for ( int i = 0; i < list.Count; i ++ ) {
                        if ( list[i] != null ) {
                            if ( scope == ComponentScope.Single ) {
                                Component component = list[i].GetComponent( componentType );
                                if ( component != null ) {
                                    result.Add( component );
                                }
                            }
                            else if ( ComponentScope.InChildren == scope ) {
                                Component component = list[i].GetComponentInChildren( componentType );
                                if ( component != null ) {
                                    result.Add( component );
                                }
                            }
                            else if ( ComponentScope.InParent == scope ) {
                                Component component = list[i].GetComponentInParent( componentType );
                                if ( component != null ) {
                                    result.Add( component );
                                }
                            }
                            else if ( ComponentScope.FromRoot == scope ) {
                                Component component = list[i].transform.root.GetComponentInChildren( componentType );
                                if ( component != null ) {
                                    result.Add( component );
                                }
                            }
                            else if ( ComponentScope.All == scope ) {
                                result.AddRange( list[i].GetComponents( componentType ) );
                            }
                            else if ( ComponentScope.AllInChildren == scope ) {
                                result.AddRange( list[i].GetComponentsInChildren( componentType ) );
                            }
                            else if ( ComponentScope.AllInParent == scope ) {
                                result.AddRange( list[i].GetComponentsInParent( componentType ) );
                            }
                            else if ( ComponentScope.AllFromRoot == scope ) {
                                result.AddRange( list[i].transform.root.GetComponentsInChildren( componentType ) );
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This overload has side effects: when the object lacks a T, one is added to it, so the
        /// result is non-null for any live object.
        /// </summary>
        public static T Get<T>( this GameObject gameObject ) where T : UnityEngine.Component {
            if ( gameObject != null ) {
                T result = gameObject.GetComponent<T>();
                if ( result == null ) {
                    result = gameObject.AddComponent<T>();
                }
                return result;
            }
            return default( T );
        }

        /// <summary>
        /// Only each object itself is searched. The first component found in list order wins, and
        /// null entries are skipped.
        /// </summary>
        public static T GetFirst<T>( List<GameObject> list ) where T : class {
			if ( list != null ) {
				for ( int i = 0; i < list.Count; i ++ ) {
					if ( list[i] != null ) {
						T component = list[i].GetComponent<T>();
						if ( component != null ) {
							return component;
						}
					}
				}
            }
            return default( T );
        }

        /// <summary>
        /// Collects at most one T per object, from the object itself only, and never returns null.
        /// </summary>
        public static List<T> GetAll<T>( List<GameObject> list ) where T : class {
			List<T> result = new List<T>();
			if ( list != null ) {
				for ( int i = 0; i < list.Count; i ++ ) {
					if ( list[i] != null ) {
						T component = list[i].GetComponent<T>();
						if ( component != null ) {
							result.Add( component );
						}
					}
				}
			}
            return result;
        }

        /// <summary>
        /// Unity's GetComponentInChildren also checks the object itself and skips inactive children
        /// by default.
        /// </summary>
        public static T GetInChildren<T>( GameObject gameObject ) where T : class {
            if ( gameObject != null ) {
                return gameObject.GetComponentInChildren<T>();
            }
            return default( T );
        }

        /// <summary>
        /// Walks the list in order and returns the first hit from any entry's subtree, so later
        /// entries are searched only when earlier ones find nothing.
        /// </summary>
        public static T GetInChildren<T>( List<GameObject> list ) where T : class {
            if ( list != null ) {
				for ( int i = 0; i < list.Count; i ++ ) {
					if ( list[i] != null ) {
						T component = list[i].GetComponentInChildren<T>();
						if ( component != null ) {
							return component;
						}
					}
				}
			}
            return default( T );
        }

        public static Component Get( GameObject gameObject, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    return gameObject.GetComponent( componentType );
                }
            }
            return null;
        }

        public static Component[] GetAll( GameObject gameObject, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    return gameObject.GetComponents( componentType );
                }
            }
            return null;
        }

        /// <summary>
        /// The object itself is checked before its children, then the children search runs when
        /// that finds nothing.
        /// </summary>
        public static Component GetInChildren( GameObject gameObject, string componentName ) {
            Component result = null;
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    result = gameObject.GetComponent( componentType );
                    if ( result == null ) {
                        result = gameObject.GetComponentInChildren( componentType );
                    }
                }
            }
            return result;
        }

        public static Component[] GetAllInChildren( GameObject gameObject, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    return gameObject.GetComponentsInChildren( componentType );
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a new component of the resolved type each time it is called and does not check for
        /// an existing one. An unresolved name adds nothing and returns null.
        /// </summary>
        public static Component Add( GameObject gameObject, string componentName ) {
            if ( gameObject != null ) {
                Type componentType = Maki.ReflectionHandler.GetTypeOrInterface( componentName, typeof( Component ) );
                if ( componentType != null ) {
                    return gameObject.AddComponent( componentType );
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every loaded instance of T through FindObjectsOfType, so the cost grows with scene
        /// size. Disabled components and objects inactive in the hierarchy are ignored. Starting
        /// from infinity lets any finite distance win. The strict &lt; keeps the earliest found of
        /// equally near candidates, and an empty scene gives null.
        /// </summary>
        public static T GetNearest<T>( Vector3 position ) where T : UnityEngine.MonoBehaviour {
            T[] components = UnityEngine.Object.FindObjectsOfType<T>();
            T nearest = default( T );
            float nearestDistance = Mathf.Infinity;
            for ( int i = 0; i < components.Length; i++ ) {
                if ( components[i] != null && components[i].enabled && components[i].gameObject.activeInHierarchy ) {
                    float distance = Vector3.Distance( position, components[i].transform.position );
                    if ( distance < nearestDistance ) {
                        nearest = components[i];
                        nearestDistance = distance;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// The same scan with an inclusive cap. From the origin, with candidates at distances 3 and
        /// 5 and maxDistance 4, the one at 3 wins. With maxDistance 2, neither passes and null is
        /// returned.
        /// </summary>
        public static T GetNearest<T>( Vector3 position, float maxDistance ) where T : UnityEngine.MonoBehaviour {
            T[] components = UnityEngine.Object.FindObjectsOfType<T>();
            T nearest = default( T );
            float nearestDistance = Mathf.Infinity;
            for ( int i = 0; i < components.Length; i++ ) {
                if ( components[i] != null && components[i].enabled && components[i].gameObject.activeInHierarchy ) {
                    float distance = Vector3.Distance( position, components[i].transform.position );
                    if ( distance < nearestDistance && distance <= maxDistance ) {
                        nearest = components[i];
                        nearestDistance = distance;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Only IContent values and GameObjects are handled directly. Components and other types
        /// reach IContent only through the registered ToContent hooks, and a GameObject is searched
        /// in its children.
        /// </summary>
        public static IContent ToContent( this object value ) {
            if ( value != null ) {
				if ( value is IContent ) {
                    return ( IContent )value;
                }
                if ( value is GameObject ) {
                    return ComponentHelper.GetContent( ( GameObject )value, ComponentScopeSingle.InChildren );
                }
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_ToContent.Count; i ++ ) {
                    IContent result = MakiExtensionCalls.ComponentHelper_ToContent[i]( value );
                    if ( result != null ) {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The first SceneObjectComponent reporting SceneObjectActive is returned as the content,
        /// and inactive ones are passed over. The GetContent hooks run only when none is active.
        /// </summary>
        public static IContent GetContent( GameObject gameObject, ComponentScopeSingle scope ) {
            if ( gameObject != null ) {
                VeldaRia.Makinom.Components.SceneObjectComponent[] sceneObjectComponents = ComponentHelper.GetAll<VeldaRia.Makinom.Components.SceneObjectComponent>( gameObject, scope );
                if ( sceneObjectComponents != null ) {
                    for ( int i = 0; i < sceneObjectComponents.Length; i ++ ) {
                        if ( sceneObjectComponents[i] != null && sceneObjectComponents[i].SceneObjectActive ) {
                            return sceneObjectComponents[i];
                        }
                    }
                }
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_GetContent.Count; i ++ ) {
                    IContent result = MakiExtensionCalls.ComponentHelper_GetContent[i]( gameObject, scope );
                    if ( result != null ) {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Entries are tried in list order, and null entries are harmless because GetContent
        /// returns null for them.
        /// </summary>
        public static IContent GetFirstContent( this List<GameObject> list, ComponentScopeSingle scope ) {
            for ( int i = 0; i < list.Count; i ++ ) {
                IContent result = ComponentHelper.GetContent( list[i], scope );
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetContent, this accepts any enabled SceneObjectComponent and does not check
        /// SceneObjectActive.
        /// </summary>
        public static VeldaRia.Makinom.Components.SceneObjectComponent GetSceneObjectComponent( object instance ) {
            if ( instance is VeldaRia.Makinom.Components.SceneObjectComponent ) {
                return ( VeldaRia.Makinom.Components.SceneObjectComponent )instance;
            }
            else {
                if ( instance is GameObject ) {
                    VeldaRia.Makinom.Components.SceneObjectComponent[] components = ( ( GameObject )instance ).GetComponentsInChildren<VeldaRia.Makinom.Components.SceneObjectComponent>();
                    if ( components != null ) {
                        for ( int i = 0; i < components.Length; i ++ ) {
                            if ( components[i] != null && components[i].enabled ) {
                                return components[i];
                            }
                        }
                    }
                }
                // Reached for non-GameObject values and also for GameObjects with no enabled
                // SceneObjectComponent, so hooks can still supply one.
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_GetSceneObjectComponent.Count; i ++ ) {
                    VeldaRia.Makinom.Components.SceneObjectComponent result = MakiExtensionCalls.ComponentHelper_GetSceneObjectComponent[i]( instance );
                    if ( result != null ) {
                        return result;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The order sets precedence. A value that is itself portrait content answers directly.
        /// Otherwise its GameObject's active scene objects are asked in turn, then the first
        /// IPortraitContent in the hierarchy, and finally the hooks, which receive the original
        /// value rather than the GameObject.
        /// </summary>
        public static IPortrait GetPortrait( PortraitTypeAsset portraitType, object value ) {
            if ( value != null ) {
                if ( value is IPortraitContent ) {
                    return ( ( IPortraitContent )value ).GetPortrait( portraitType );
                }
                GameObject gameObject = ToGameObject( value );
                if ( gameObject != null ) {
                    VeldaRia.Makinom.Components.SceneObjectComponent[] components = GetAll<VeldaRia.Makinom.Components.SceneObjectComponent>( gameObject, ComponentScopeSingle.InChildren );
                    if ( components != null ) {
                        for ( int i = 0; i < components.Length; i ++ ) {
                            if ( components[i] != null && components[i].SceneObjectActive ) {
                                // A scene object that has no portrait of this type does not stop
                                // the search. The next active one is asked.
                                IPortrait result = components[i].GetPortrait( portraitType );
                                if ( result != null ) {
                                    return result;
                                }
                            }
                        }
                    }
                    IPortraitContent content = gameObject.GetComponentInChildren<IPortraitContent>();
                    if ( content != null ) {
                        IPortrait result = content.GetPortrait( portraitType );
                        if ( result != null ) {
                            return result;
                        }
                    }
                }
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_GetPortrait.Count; i ++ ) {
                    IPortrait result = MakiExtensionCalls.ComponentHelper_GetPortrait[i]( portraitType, value );
                    if ( result != null ) {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An active SceneObjectComponent found in the scope is returned as the HUD update before
        /// any other IHUDUpdate is looked for. No extension hooks are consulted, so values that do
        /// not reduce to a GameObject give null.
        /// </summary>
        public static IHUDUpdate GetHUDUpdate( object obj, ComponentScopeSingle scope ) {
            if ( obj != null ) {
                if ( obj is IHUDUpdate ) {
                    return ( IHUDUpdate )obj;
                }
                GameObject gameObject = ComponentHelper.ToGameObject( obj );
                if ( gameObject != null ) {
                    VeldaRia.Makinom.Components.SceneObjectComponent[] components = ComponentHelper.GetAll<VeldaRia.Makinom.Components.SceneObjectComponent>( gameObject, scope );
                    if ( components != null ) {
                        for ( int i = 0; i < components.Length; i ++ ) {
                            if ( components[i] != null && components[i].SceneObjectActive ) {
                                return components[i];
                            }
                        }
                    }
                    // The scope switch repeats Get<T>'s lookups, and an unmatched scope leaves
                    // content null.
                    IHUDUpdate content = null;
                    if ( scope == ComponentScopeSingle.InObject ) {
                        content = gameObject.GetComponent<IHUDUpdate>();
                    }
                    else if ( ComponentScopeSingle.InChildren == scope ) {
                        content = gameObject.GetComponentInChildren<IHUDUpdate>();
                    }
                    else if ( ComponentScopeSingle.InParent == scope ) {
                        content = gameObject.GetComponentInParent<IHUDUpdate>();
                    }
                    else if ( ComponentScopeSingle.FromRoot == scope ) {
                        content = gameObject.transform.root.GetComponentInChildren<IHUDUpdate>();
                    }
                    if ( content != null ) {
                        return content;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors ToContent for text codes: the value itself, then a children search for
        /// GameObjects, then the ToTextCodes hooks for everything else.
        /// </summary>
        public static ICustomTextCodes ToTextCodes( this object value ) {
            if ( value != null ) {
				if ( value is ICustomTextCodes ) {
                    return ( ICustomTextCodes )value;
                }
                if ( value is GameObject ) {
                    return ComponentHelper.GetTextCodes( ( GameObject )value, ComponentScopeSingle.InChildren );
                }
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_ToTextCodes.Count; i ++ ) {
                    ICustomTextCodes result = MakiExtensionCalls.ComponentHelper_ToTextCodes[i]( value );
                    if ( result != null ) {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The first active SceneObjectComponent serves as the text codes, and the GetTextCodes
        /// hooks run only when none is active.
        /// </summary>
        public static ICustomTextCodes GetTextCodes( this GameObject gameObject, ComponentScopeSingle scope ) {
            if ( gameObject != null ) {
                VeldaRia.Makinom.Components.SceneObjectComponent[] sceneObjectComponents = ComponentHelper.GetAll<VeldaRia.Makinom.Components.SceneObjectComponent>( gameObject, scope );
                if ( sceneObjectComponents != null ) {
                    for ( int i = 0; i < sceneObjectComponents.Length; i ++ ) {
                        if ( sceneObjectComponents[i] != null && sceneObjectComponents[i].SceneObjectActive ) {
                            return sceneObjectComponents[i];
                        }
                    }
                }
                for ( int i = 0; i < MakiExtensionCalls.ComponentHelper_GetTextCodes.Count; i ++ ) {
                    ICustomTextCodes result = MakiExtensionCalls.ComponentHelper_GetTextCodes[i]( gameObject, scope );
                    if ( result != null ) {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The list itself must not be null. Null entries are passed to GetTextCodes, which returns
        /// null for them, so they are skipped.
        /// </summary>
        public static ICustomTextCodes GetFirstTextCodes( List<GameObject> list, ComponentScopeSingle scope ) {
            for ( int i = 0; i < list.Count; i ++ ) {
                ICustomTextCodes result = ComponentHelper.GetTextCodes( list[i], scope );
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// A 3D Rigidbody takes precedence. A 2D velocity is widened with z set to 0. An object
        /// with neither body, or a null object, gives Vector3.zero.
        /// </summary>
        public static Vector3 GetRigidbodyVelocity( GameObject gameObject ) {
            if ( gameObject != null ) {
                Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
                if ( rigidbody != null ) {
                    return rigidbody.velocity;
                }
                Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
                if ( rigidbody2D != null ) {
                    return rigidbody2D.velocity;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Passing true to Play and Stop includes child particle systems. In single scopes one
        /// ParticleSystem and one VisualEffect are handled independently, so an object holding both
        /// affects both.
        /// </summary>
        public static void EmitParticles( GameObject gameObject, bool emit, ComponentScope scope ) {
            if ( gameObject != null ) {
                if ( ComponentHelper.IsSingleScope( scope ) ) {
                    ParticleSystem particleSystem = ComponentHelper.GetSingle<ParticleSystem>( gameObject, scope );
                    if ( particleSystem != null ) {
                        if ( emit ) {
                            particleSystem.Play( true );
                        }
                        else {
                            particleSystem.Stop( true );
                        }
                    }
                    VisualEffect effect = ComponentHelper.GetSingle<VisualEffect>( gameObject, scope );
                    if ( effect != null ) {
                        if ( emit ) {
                            effect.Play();
                        }
                        else {
                            effect.Stop();
                        }
                    }
                }
                else {
                    ParticleSystem[] particleSystems = ComponentHelper.GetAll<ParticleSystem>( gameObject, scope );
                    if ( particleSystems != null ) {
                        for ( int i = 0; i < particleSystems.Length; i ++ ) {
                            if ( emit ) {
                                particleSystems[i].Play( true );
                            }
                            else {
                                particleSystems[i].Stop( true );
                            }
                        }
                    }
                    VisualEffect[] effects = ComponentHelper.GetAll<VisualEffect>( gameObject, scope );
                    if ( effects != null ) {
                        for ( int i = 0; i < effects.Length; i ++ ) {
                            if ( emit ) {
                                effects[i].Play();
                            }
                            else {
                                effects[i].Stop();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The delay runs as a coroutine started through Maki, so this returns at once and the
        /// effect changes later.
        /// </summary>
        public static void EmitParticlesAfter( GameObject gameObject, bool emit, float time, ComponentScope scope ) {
            Maki.StartCoroutine( ComponentHelper.EmitParticlesAfter2( gameObject, emit, time, scope ) );
        }

        private static IEnumerator EmitParticlesAfter2( GameObject gameObject, bool emit, float time, ComponentScope scope ) {
            if ( gameObject != null ) {
                // A negative time is clamped to zero. The object may be destroyed during the wait,
                // and EmitParticles' own null check then turns the call into a no-op.
                yield return new WaitForSeconds( time > 0f ? time : 0f );
                ComponentHelper.EmitParticles( gameObject, emit, scope );
            }
        }

        /// <summary>
        /// The effects are started or stopped first, and then the object is handed to
        /// TransformHelper.Destroy. The delay is passed only when destroyTime is positive, so zero
        /// or a negative value takes the overload without a delay.
        /// </summary>
        public static void EmitParticles( GameObject gameObject, bool emit, float destroyTime, ComponentScope scope ) {
            if ( gameObject != null ) {
                ComponentHelper.EmitParticles( gameObject, emit, scope );
                if ( destroyTime > 0f ) {
                    TransformHelper.Destroy( gameObject, destroyTime );
                }
                else {
                    TransformHelper.Destroy( gameObject );
                }
            }
        }

        /// <summary>
        /// Inactive children are included, so hidden parts stay hidden when activated later. Only
        /// renderers and projectors are toggled, and scripts, colliders and active states are left
        /// untouched.
        /// </summary>
        public static void SetVisible( GameObject gameObject, bool isVisible ) {
            if ( gameObject != null ) {
                Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>( true );
                for ( int i = 0; i < renderers.Length; i ++ ) {
                    if ( renderers[i] != null ) {
                        renderers[i].enabled = isVisible;
                    }
                }
                Projector[] projectors = gameObject.GetComponentsInChildren<Projector>( true );
                for ( int i = 0; i < projectors.Length; i ++ ) {
                    if ( projectors[i] != null ) {
                        projectors[i].enabled = isVisible;
                    }
                }
            }
        }

        /// <summary>
        /// T is limited to Behaviour so that enabled is available. A scope that GetAll does not
        /// match yields null and changes nothing.
        /// </summary>
        public static void EnableComponents<T>( GameObject gameObject, bool enable, ComponentScopeSingle scope ) where T : UnityEngine.Behaviour {
            if ( gameObject != null ) {
                T[] components = ComponentHelper.GetAll<T>( gameObject, scope );
                if ( components != null ) {
                    for ( int i = 0; i < components.Length; i ++ ) {
                        components[i].enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// Colliders get their own method because Collider does not derive from Behaviour, so
        /// EnableComponents&lt;T&gt; cannot take it.
        /// </summary>
        public static void EnableColliders( GameObject gameObject, bool enable, ComponentScopeSingle scope ) {
            if ( gameObject != null ) {
                Collider[] colliders = ComponentHelper.GetAll<Collider>( gameObject, scope );
                if ( colliders != null ) {
                    for ( int i = 0; i < colliders.Length; i ++ ) {
                        colliders[i].enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// Behaviour, Collider, Renderer and LODGroup each declare their own enabled property, so
        /// each needs its own cast. Components of any other type, such as Transform, are left
        /// unchanged without an error.
        /// </summary>
        public static void EnableComponent( UnityEngine.Component component, bool enable ) {
            if ( component != null ) {
                if ( component is UnityEngine.Behaviour ) {
                    ( ( UnityEngine.Behaviour )component ).enabled = enable;
                }
                else if ( component is UnityEngine.Collider ) {
                    ( ( UnityEngine.Collider )component ).enabled = enable;
                }
                else if ( component is UnityEngine.Renderer ) {
                    ( ( UnityEngine.Renderer )component ).enabled = enable;
                }
                else if ( component is UnityEngine.LODGroup ) {
                    ( ( UnityEngine.LODGroup )component ).enabled = enable;
                }
            }
        }
	}
}
