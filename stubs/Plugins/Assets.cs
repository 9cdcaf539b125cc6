// Stand-ins for the asset-store scripts the project calls: PolyNavAgent (2D path-finding), shaderGlow (glow
// effect), CFX_AutoDestructShuriken (particle clean-up), TextureScaleCS (texture resize) and the
// PoInterpreter interface that xyz.ICondition extends.
using UnityEngine;

namespace PoInterpreter
{
	public static class StatementParser
	{
		public interface IBooleanState { }
	}
}

// Walks straight toward its destination at maxSpeed, frame by frame, and sends OnDestinationReached on arrival;
// a goal already within stoppingDistance is reached where the agent stands.
public class PolyNavAgent : MonoBehaviour
{
	public float maxSpeed = 3.5f;
	public float stoppingDistance = 0.1f;
	Vector2 destination;
	bool moving;

	public float currentSpeed { get; private set; }
	public Vector2 primeGoal { get { return destination; } }

	public bool SetDestination(Vector2 goal)
	{
		destination = goal;
		if (Vector2.Distance(transform.position, goal) <= stoppingDistance)
		{
			Stop();
			return true;
		}
		moving = true;
		return true;
	}

	public void Stop()
	{
		moving = false;
		currentSpeed = 0f;
	}

	void Update()
	{
		if (!moving) return;
		Vector2 position = transform.position;
		Vector2 next = Vector2.MoveTowards(position, destination, maxSpeed * Time.deltaTime);
		transform.position = new Vector3(next.x, next.y, transform.position.z);
		currentSpeed = Vector2.Distance(position, next) / Time.deltaTime;
		if (Vector2.Distance(next, destination) <= stoppingDistance)
		{
			Stop();
			SendMessage("OnDestinationReached", SendMessageOptions.DontRequireReceiver);
		}
	}
}

// The glow the host shows: lightOn/lightOff switch it.
public class shaderGlow : MonoBehaviour
{
	public bool glowing;

	public void lightOn() { glowing = true; }
	public void lightOff() { glowing = false; }
}

// Destroys its object once its particle system has stopped playing.
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable() { StartCoroutine(CheckIfAlive()); }

	System.Collections.IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if (ps != null && ps.isPlaying) continue;
			if (OnlyDeactivate) gameObject.SetActive(false);
			else Destroy(gameObject);
			break;
		}
	}
}

// Resizes a texture to the given size, nearest-pixel or bilinear.
public static class TextureScaleCS
{
	public static void Point(Texture2D texture, int width, int height) { Scale(texture, width, height, false); }
	public static void Bilinear(Texture2D texture, int width, int height) { Scale(texture, width, height, true); }

	static void Scale(Texture2D texture, int width, int height, bool bilinear)
	{
		Texture2D source = new Texture2D(texture.width, texture.height);
		source.SetPixels(texture.GetPixels());
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				float u = width > 1 ? (float)x / (width - 1) : 0f;
				float v = height > 1 ? (float)y / (height - 1) : 0f;
				pixels[y * width + x] = bilinear ? source.GetPixelBilinear(u, v)
					: source.GetPixel(Mathf.FloorToInt(u * (source.width - 1) + 0.5f), Mathf.FloorToInt(v * (source.height - 1) + 0.5f));
			}
		}
		texture.Resize(width, height);
		texture.SetPixels(pixels);
		texture.Apply();
	}
}
