/*
 * Fires coloured firework particles with a sound at a fixed interval while enable is true. Update
 * starts the coroutine once, and stop ends the loop after the current wait.
 */
using System.Collections;
using UnityEngine;

public class Yanhua : MonoBehaviour
{
	public bool enable;

	private Color[] mColors = new Color[3]
	{
		Color.yellow,
		Color.green,
		Color.red
	};

	public float timeInterval = 0.52f;

	/// <summary>
	/// Because this flag stays false after the first start, setting enable again after a stop does
	/// not restart the fireworks.
	/// </summary>
	private bool mUpdate = true;

	private void Start()
	{
	}

	private void Update()
	{
		if (mUpdate && enable)
		{
			StartCoroutine(play());
			mUpdate = false;
		}
	}

	private IEnumerator play()
	{
		int size = mColors.Length;
		long i = 0L;
		AudioClip firework = AudioMgr.getSoundEffectAudioClip("firework");
		while (enable)
		{
			UnityEngine.Random r = new UnityEngine.Random();
			// i is increased before use, so the colours run green, red, yellow, and so on.
			i++;
			long index = i % size;
			// Random.Range with ints excludes the maximum; at index 2, x is one of -600, -300, 0
			// or 300.
			Vector3 v3 = new Vector3((1 + index) * UnityEngine.Random.Range(-2, 2) * 100, -500 + (1 + index) * 100 * UnityEngine.Random.Range(-3, 3), 0f);
			playYanhua(v3, mColors[index]);
			AudioMgr.PlaySoundEffect(firework, 1f, 1f);
			yield return new WaitForSeconds(timeInterval);
		}
	}

	private void playYanhua(Vector3 position, Color startColor)
	{
		GameObject gameObject = Instantiate(Resources.Load("Particles/yanhua")) as GameObject;
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = position;
		ParticleSystem component = gameObject.GetComponent<ParticleSystem>();
		component.startColor = startColor;
		component.Play();
	}

	public void start()
	{
		enable = true;
	}

	public void stop()
	{
		enable = false;
	}
}
