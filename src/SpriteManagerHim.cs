/*
 * Swaps a character's body sprite according to a named phase string and animates a separate mouth
 * object while the character talks. ChangeSprites first stops talking and resets the mouth to the
 * normal anchor. It then sets the body sprite, may move the mouth to a phase-specific anchor, and
 * restarts talking for speaking phases. SetTalking shows or hides the mouth and starts a coroutine
 * that swaps in a random mouth sprite every talkingTime seconds. The coroutine reschedules itself
 * only while talking stays true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteManagerHim : MonoBehaviour
{
	private void OnEnable()
	{
		// The renderer is fetched again on every enable, replacing whatever was assigned to sr in
		// the inspector; the mouth starts hidden until a talking phase begins.
		this.sr = base.GetComponent<SpriteRenderer>();
		this.mouth.gameObject.SetActive(false);
	}

	private void Update()
	{
	}

	public void ChangeSprites(string phase)
	{
		// Turning talking off first hides the mouth, so phases that never call SetTalking(true),
		// such as "wink" or "sad", leave it hidden; the anchor reset gives phases without their
		// own anchor the normal mouth placement.
		this.SetTalking(false);
		this.mouth.position = this.mouthNormal.position;
		this.mouth.rotation = this.mouthNormal.rotation;
		switch (phase)
		{
		case "lookAtPhone":
			this.sr.sprite = this.sprLookAtPhone;
			return;
		case "waiting":
			this.sr.sprite = this.sprNormal;
			return;
		case "normal":
			this.sr.sprite = this.sprNormal;
			this.SetTalking(true);
			return;
		case "weather":
			this.sr.sprite = this.sprNormal;
			this.SetTalking(true);
			return;
		case "hobby":
			this.sr.sprite = this.sprNormal;
			this.SetTalking(true);
			return;
		case "joke":
			this.sr.sprite = this.sprJoke;
			this.mouth.position = this.mouthJoke.position;
			this.mouth.rotation = this.mouthJoke.rotation;
			this.SetTalking(true);
			return;
		case "dick":
			this.sr.sprite = this.sprDick;
			this.mouth.position = this.mouthDick.position;
			this.mouth.rotation = this.mouthDick.rotation;
			this.SetTalking(true);
			return;
		case "ask":
			this.sr.sprite = this.sprAsk;
			if (this.mouth != null)
			{
				this.mouth.position = this.mouthAsk.position;
			}
			this.mouth.rotation = this.mouthAsk.rotation;
			this.SetTalking(true);
			return;
		case "wink":
			this.sr.sprite = this.sprWink;
			return;
		case "concentrated":
			this.sr.sprite = this.sprConcentrated;
			return;
		case "sad":
			this.sr.sprite = this.sprSad;
			return;
		case "compliment":
			this.sr.sprite = this.sprCompliment;
			if (this.mouth != null)
			{
				this.mouth.position = this.mouthCompliment.position;
			}
			this.mouth.rotation = this.mouthCompliment.rotation;
			this.SetTalking(true);
			return;
		case "sentimental":
			this.sr.sprite = this.sprSentimental;
			if (this.mouth != null)
			{
				this.mouth.position = this.mouthSentimental.position;
			}
			this.mouth.rotation = this.mouthSentimental.rotation;
			this.SetTalking(true);
			return;
		case "flowers":
			this.sr.sprite = this.sprFlowers;
			return;
		case "kiss":
			this.mouth.position = this.mouthKiss.position;
			this.mouth.rotation = this.mouthKiss.rotation;
			this.sr.sprite = this.sprKiss;
			return;
		case "magic":
			this.sr.sprite = this.sprMagic;
			return;
		case "interupt":
			this.sr.sprite = this.sprInterupt;
			return;
		case "foot":
			this.sr.sprite = this.sprFoot;
			return;
		case "confused":
			this.sr.sprite = this.sprConfused;
			return;
		// An unknown phase leaves the body sprite unchanged, but the mouth has still been hidden
		// and moved back to the normal anchor.
		default:
			return;
		}
	}

	/// <summary>
	/// When active, the first mouth sprite shows at once and the loop is stopped and restarted by
	/// name, so repeated calls keep one loop running; mouths must hold at least one sprite.
	/// </summary>
	public void SetTalking(bool active)
	{
		this.talking = active;
		this.mouth.gameObject.SetActive(this.talking);
		if (this.talking)
		{
			this.mouth.GetComponent<SpriteRenderer>().sprite = this.mouths[0];
			this.mouthCounter = 0;
			base.StopCoroutine("ChangeMouth");
			base.StartCoroutine("ChangeMouth");
		}
	}

	private IEnumerator ChangeMouth()
	{
		yield return new WaitForSeconds(this.talkingTime);
		// The integer Random.Range excludes its upper bound, so with 4 mouth sprites the index is
		// 0 to 3; the same sprite can repeat.
		this.mouthCounter = UnityEngine.Random.Range(0, this.mouths.Length);
		this.mouth.GetComponent<SpriteRenderer>().sprite = this.mouths[this.mouthCounter];
		// After SetTalking(false), a pending wait still finishes and changes the hidden mouth once
		// before the loop ends here.
		if (this.talking)
		{
			base.StartCoroutine("ChangeMouth");
		}
	}

	private bool talking = true;

	public Sprite sprLookAtPhone;

	public Sprite sprNormal;

	public Sprite sprConcentrated;

	public Sprite sprSad;

	public Sprite sprTalk;

	public Sprite sprCompliment;

	public Sprite sprSentimental;

	public Sprite sprFlowers;

	public Sprite sprWink;

	public Sprite sprKiss;

	public Sprite sprMagic;

	public Sprite sprAsk;

	public Sprite sprInterupt;

	public Sprite sprDick;

	public Sprite sprJoke;

	public Sprite sprFoot;

	public Sprite sprConfused;

	public Transform mouthNormal;

	public Transform mouthSentimental;

	public Transform mouthCompliment;

	public Transform mouthAsk;

	public Transform mouthJoke;

	public Transform mouthDick;

	public Transform mouthKiss;

	public Transform mouth;

	public float talkingTime;

	public Sprite[] mouths;

	private int mouthCounter;

	public SpriteRenderer sr;
}
