/*
 * Plays a one-shot line flash. Option places, rotates and tints the sprite, then a tween sequence
 * grows the Y scale from 0 to 1 and back to 0, 0.33 s each way. When the sequence completes it
 * calls Destroy, which hides the object.
 */
using UnityEngine;
using DG.Tweening;

public class RemoveRingLine: MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Option(Vector3 position, Color color, float rotateNum) {
		// Starting at zero height makes the first tween grow the line from nothing.
		this.transform.localScale = new Vector3(1, 0, 1);
		this.transform.position = position;
		this.transform.rotation = Quaternion.Euler(0, 0, rotateNum);
		GetComponent<SpriteRenderer>().color = color;
		
		var sequence = DOTween.Sequence();
		sequence.Append(this.transform.DOScaleY(1.0f, 0.33f));
		sequence.Append(this.transform.DOScaleY(0.0f, 0.33f));
		sequence.OnComplete(() => {
			Destroy();
		});
	}
	
	public void Destroy() {
		// Collapses the line again so that it starts flat the next time it is shown.
		this.transform.localScale = new Vector3(1, 0, 1);
		this.gameObject.SetActive(false);
	}
}
