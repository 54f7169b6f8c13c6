/*
 * Lets the player brush by dragging. While any touch is down, a raycast from the pointer that hits
 * the collider named BoxCollider grabs the brush until all fingers lift. Brushing moves the
 * animation's Blend with the pointer, emits toothpaste and counts down five seconds. Each finished
 * countdown adds bathroom energy and starts again, and lifting the finger resets everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToothbrushMover : MonoBehaviour {

	public GameObject coinStartPosition;
	public GameObject coinEndPosition;

	public Animator anim;
	public ParticleSystem particlesToothpaste;
	public AudioSource audioSource;

	Ray ray;
	RaycastHit hit;
	public LayerMask layerMask;

	bool isTouchingScreen, isTouchingBrush;
	bool areToothCleaned;
	bool giveMoney;

	float countDownTimer = 5;
	bool canEmitParticles;

	void Update() {
		if (Input.touchCount > 0) {
			isTouchingScreen = true;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary) {
				if (Physics.Raycast(ray, out hit, 100, layerMask)) {
					if (hit.collider.name == "BoxCollider") {
						isTouchingBrush = true;
					}
				}
				if (isTouchingBrush) {
					anim.SetBool("On", true);
					Vector3 mouseVect = Input.mousePosition;
					mouseVect.z = 9.18f;
					// Blend follows the pointer's world x at depth 9.18, clamped to −0.5..0.5.
					var size = Mathf.Clamp(Camera.main.ScreenToWorldPoint(mouseVect).x, -0.5f, 0.5f);
					anim.SetFloat("Blend", size);
					// Particles start once half a second of brushing has passed and stay on until
					// the finger lifts.
					if (countDownTimer < 4.5f) {
						canEmitParticles = true;
					}
					if (canEmitParticles) {
						// The count is this frame's horizontal finger movement modulo 20. A move
						// of 47 px emits 7 particles, and a still finger emits none.
						particlesToothpaste.Emit(Mathf.Abs(Mathf.RoundToInt(Input.GetTouch(0).deltaPosition.x % 20)));
					}
					if (PlayerPrefs.GetInt(Constants.SOUND) == 1) {
						audioSource.volume = 0.8f;
					} else {
						audioSource.volume = 0;
					}
					countDownTimer -= Time.deltaTime;
				}
				if (countDownTimer <= 0) {
					if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95 && !giveMoney) {
						// giveMoney is never reset, so coins are paid at most once while this
						// component exists, while energy is added every cycle.
						giveMoney = true;
						Wallet.instance.IncreaseCoinsDontUpdateUI(5, coinStartPosition.transform);
					}
					EnergyHandler.instance.AddEnergy(Constants.BATHROOM_ENERGY, 25);
					countDownTimer = 5;
					areToothCleaned = true;
				}
			}
		} else {
			anim.SetBool("On", false);
			isTouchingScreen = false;
			isTouchingBrush = false;
			particlesToothpaste.Stop();
			countDownTimer = 5;
			if (areToothCleaned) {
				StartCoroutine(BlingBlingCoroutine());
			}
			audioSource.volume = 0;
			canEmitParticles = false;
		}
	}

	void WaitToEmitParticles() {
		canEmitParticles = true;
	}

	IEnumerator BlingBlingCoroutine() {
		yield return new WaitForSeconds(0.5f);
		areToothCleaned = false;
	}
}
