/*
 * Shows a floating damage label. On start it displays Number in Color with a small random sideways
 * drift and an upward speed of 0.4. Each frame it falls under a gravity of 0.5 and fades out, and
 * the pool reclaims it after FadeTime seconds.
 */
using UnityEngine;

internal class DamageNumber : MonoBehaviour
{
	public int Number;
	public float FadeTime = 2.0f;
	public Color Color = Color.red;

	private float startTime;
	private Vector2 velocity;
	private Vector2 position;
	private UILabel uiLabel;

	private void Start()
	{
		startTime = Time.time;
		velocity = new Vector2(Random.Range(-0.1f, 0.1f), 0.4f);

		uiLabel = GetComponent<UILabel>();
		uiLabel.color = Color;
		uiLabel.text = Number.ToString();

		position = this.gameObject.transform.position;
		this.gameObject.transform.localScale = Vector3.one;

		PoolService.Destroy(this.gameObject, FadeTime);
	}

	private void Update()
	{
		velocity.y -= 0.5f * Time.deltaTime;
		position += velocity * Time.deltaTime;
		gameObject.transform.position = position;

		gameObject.transform.localScale = Vector3.one;
		// Alpha follows a quarter cosine from 1 at spawn to 0 at FadeTime; with the default 2
		// seconds it is about 0.71 after one second.
		this.uiLabel.alpha = Mathf.Cos((Time.time - this.startTime) * (Mathf.PI / 2) / FadeTime);
	}
}
