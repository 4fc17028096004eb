/*
 * Plays a sprite-sheet animation by moving the material's main texture offset across a TileX by
 * TileY grid at FrameRate frames per second. Animate runs until Stop clears playing, or until a
 * non-looping clip runs out of frames. It then resets the offset, shows or hides the renderer
 * according to HideOnStop, and can destroy the root object. Play checks playing so it does not
 * start a second coroutine while one is running.
 */
using System.Collections;
using UnityEngine;

public class TiledTextureAnimator : PausableCoroutineBehaviour
{
	public int TileX;
	public int TileY;
	public int FrameCount;
	public float FrameRate = 10f;
	public bool Loop = true;
	public bool PingPong;
	public bool PlayOnAwake = true;
	public bool ManageRenderer = true;

	public bool HideOnStop;
	public bool PlayOnEnable;
	public bool AutoDestroy;

	private bool playing;

	[SerializeField]
	private Renderer _renderer;
	private Material _material;

	void OnEnable()
	{
		if (this.PlayOnEnable)
			this.Play();
	}

	void Start()
	{
		Init();
		if (ManageRenderer && !this.PlayOnEnable)
			_renderer.enabled = !HideOnStop;
		if (PlayOnAwake)
		{
			Play();
		}
	}

	void Init()
	{
		if (_renderer == null)
			_renderer = GetComponent<Renderer>();
		if (_material == null)
			_material = _renderer.material;
	}

	void OnDestroy()
	{
		PoolService.Destroy(_material);
	}

	public void Play()
	{
		if (!playing)
		{
			StartPausableCoroutine(Animate());
		}
	}

	public void Stop()
	{
		playing = false;
	}

	IEnumerator Animate()
	{
		Init();

		playing = true;
		if (ManageRenderer)
			_renderer.enabled = true;

		float time = 0f;
		float sign = 1f;

		while (playing)
		{
			// In ping-pong mode, reaching the end sets time back to the last frame and reverses
			// direction; with Loop also set, reaching the start moves forward again from frame 1.
			if (PingPong && time >= FrameCount / FrameRate)
			{
				time = (FrameCount - 1) / FrameRate;
				sign = -1f;
			}
			if (PingPong && Loop && time <= 0f)
			{
				time = 1f / FrameRate;
				sign = 1f;
			}

			int index = (int)(time * FrameRate);
			if (!Loop && (index >= FrameCount || index < 0))
				break;
			// When Loop is set, the modulo wraps the index back to the first frame.
			index %= FrameCount;

			Vector2 size = new Vector2(1.0f / TileX, 1.0f / TileY);
			int uIndex = index % TileX;
			// Rows are counted from the top of the texture. For example, with TileX 4 and TileY 2,
			// index 5 gives u 1 and v 0, so the offset is (0.25, 0).
			int vIndex = (TileY - 1) - (index / TileX);
			Vector2 offset = new Vector2(uIndex * size.x, vIndex * size.y);
			_material.mainTextureOffset = offset;

			time += sign * Time.deltaTime;
			yield return null;
		}
		playing = false;

		if (ManageRenderer)
		{
			_renderer.enabled = !HideOnStop;
		}

		_material.mainTextureOffset = Vector2.zero;

		if (AutoDestroy)
		{
			PoolService.Destroy(Transform.root.gameObject);
		}
	}
}
