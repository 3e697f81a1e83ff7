// Plain stand-in of the Unity engine: rendering, 2D physics, camera, sound and UI components.
using UnityEngine.Events;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>The engine moves the body by its velocity each frame.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour { }

	/// <summary>When two circles begin to overlap, OnTriggerEnter2D is sent to both objects.</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				var go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			var p = transform.position;
			return new Vector3(p.x + (point.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
			                   p.y + (point.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + point.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("Sound: " + clip.name + " at volume " + volumeScale);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick;

		/// <summary>A click from the host; nothing happens while the button is disabled or inactive.</summary>
		public void Click()
		{
			if (enabled && gameObject.activeInHierarchy)
				onClick.Invoke();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		UnityAction calls;

		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { if (calls != null) calls(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame every object goes and the host builds the named scene.</summary>
		public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
	}
}
