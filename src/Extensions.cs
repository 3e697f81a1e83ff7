using UnityEngine;

public static class Extensions
{
	/// <summary>
	/// The world area an orthographic camera shows, centred on its position.
	/// </summary>
	public static Rect GetWorldRect(this Camera camera)
	{
		float height = camera.orthographicSize * 2;
		float width = height * camera.aspect;
		var center = camera.transform.position;
		return new Rect(center.x - width / 2, center.y - height / 2, width, height);
	}

	public static void DestroyAllChildren(this Transform transform)
	{
		for (int i = 0; i < transform.childCount; ++i)
			Object.Destroy(transform.GetChild(i).gameObject);
	}
}
