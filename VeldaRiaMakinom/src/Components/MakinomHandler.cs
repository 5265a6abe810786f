using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Makinom's game object in the running game: created by Maki.Init and kept across scene loads,
	/// it hands the engine's frame messages, the application quit and scene loads on to Maki, runs
	/// Maki's co-routines and is the parent of the UI.
	/// </summary>
	[AddComponentMenu("")]
	public class MakinomHandler : MonoBehaviour
	{
		/// <summary>
		/// The Makinom instance the handler works for.
		/// </summary>
		private Maki maki;

		/// <summary>
		/// Creates the handler on a new game object that is kept across scene loads.
		/// </summary>
		/// <param name="maki">The Makinom instance.</param>
		/// <returns>The handler.</returns>
		public static MakinomHandler Create(Maki maki)
		{
			GameObject gameObject = new GameObject("_Makinom");
			Object.DontDestroyOnLoad(gameObject);
			MakinomHandler handler = gameObject.AddComponent<MakinomHandler>();
			handler.maki = maki;
			return handler;
		}

		protected virtual void OnEnable()
		{
			SceneManager.sceneLoaded += this.SceneLoaded;
			this.StartCoroutine(this.LateFixedUpdate());
		}

		protected virtual void OnDisable()
		{
			SceneManager.sceneLoaded -= this.SceneLoaded;
		}

		/// <summary>
		/// Fires the late fixed tick after each fixed update, once the physics step is done.
		/// </summary>
		protected virtual IEnumerator LateFixedUpdate()
		{
			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			while(true)
			{
				yield return wait;
				if(this.maki != null)
				{
					this.maki.FireLateFixedTick();
				}
			}
		}

		protected virtual void Update()
		{
			if(this.maki != null)
			{
				this.maki.FireTick();
			}
		}

		protected virtual void LateUpdate()
		{
			if(this.maki != null)
			{
				this.maki.FireLateTick();
			}
		}

		protected virtual void FixedUpdate()
		{
			if(this.maki != null)
			{
				this.maki.FireFixedTick();
			}
		}

		protected virtual void OnApplicationQuit()
		{
			if(this.maki != null)
			{
				this.maki.FireApplicationQuit();
			}
		}

		/// <summary>
		/// Hands a loaded scene on to Maki, telling if it's the active scene.
		/// </summary>
		protected virtual void SceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if(this.maki != null)
			{
				this.maki.OnSceneLoaded(scene.name, scene == SceneManager.GetActiveScene());
			}
		}
	}
}
