using UnityEngine;

/// <summary>
/// An arc from one point to another, drawn through SpriteEffect while it is set.
/// </summary>
public class ArrowIndicatorScript : MonoBehaviour
{
	Vector3 From, To;
	float Width;
	Color TheColor;
	bool IsSet;

	public void Set(Vector3 from, Vector3 to, float width, Color color)
	{
		From = from;
		To = to;
		Width = width;
		TheColor = color;
		IsSet = true;
		transform.position = from;
	}

	public void Reset()
	{
		IsSet = false;
	}

	void Update()
	{
		if (!IsSet) return;
		SpriteRenderer s = GameController.SpriteEffect;
		s.SetRenderingParametersIndex(1);
		for (int i = 0; i <= 8; i++)
		{
			float t = i / 8f;
			Vector3 p = Vector3.Lerp(From, To, t) + new Vector3(0, Mathf.Sin(t * Mathf.PI), 0);
			s.Insert3DSprite32(p, new Vector3(Width, Width, 1), TheColor, 8);
		}
	}
}
