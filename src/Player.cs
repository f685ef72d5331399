/*
 * Runs the player character of a 2D platformer. Update turns input axes into one-shot press flags
 * and held flags, and drives animation, the scene fade and damage flicker. FixedUpdate consumes
 * those flags to walk and jump, or, during focus, to slow the player, aim at swappables in range
 * and trade places with the chosen one. Swappable objects join or leave the candidate list through
 * AddSwappable and RemoveSwappable. Touching terrain named Goal starts a transition that ends at
 * the title scene. The current slowdown is published in public static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour, IDamageable
{
	#region Variables
	/// <summary>
	/// Static initializers run in text order, so the squared value is 0.05 * 0.05 = 0.0025. Gravity
	/// is scaled by the square because if velocity slows by k, acceleration must slow by k squared
	/// for the body to follow the same arc at the slower pace.
	/// </summary>
	[HideInInspector]
	public static float swapSlowMultiplier = 0.05f, swapSlowMultiplierSquared = swapSlowMultiplier * swapSlowMultiplier;
	[HideInInspector]
	public static float currentSlowMultiplier = 1, currentSlowMultiplierSquared = 1;

	/// <summary>
	/// Static, so the flags survive scene loads; the goal handler sets one of them from the active
	/// scene name.
	/// </summary>
	public static bool stage1Clear = false, stage2Clear = false, stage3Clear = false;

	// Defaults
	private float maxHealth = 50;
	private float maxSpeed = 8;
	private float accelConst = 1;
	/// <summary>
	/// Seconds of focus allowed; the focus bar and the clock hand are both drawn as swapTimer over
	/// this value.
	/// </summary>
	private float maxSwapTimer = 3;

	// State
	private float health, speed;
	/// <summary>
	/// doubleJumpAllowed is restored by any upward-facing terrain contact and spent by one air
	/// jump.
	/// </summary>
	private bool facingRight = true, jumping, doubleJumpAllowed = false;
	public bool controllable = true, swapping = false;
	private bool transitioning = false;
	/// <summary>
	/// transitionTimer starts at 1 so each scene fades in from black as the timer counts down to
	/// zero.
	/// </summary>
	private float swapTimer, invulTimer, jumpExtensionTimer, cursorResizeTimer, transitionTimer = 1;

	// Collection
	private List<Swappable> swappablesInRange = new List<Swappable>();

	// Input
	[SerializeField]
	private bool grounded;
	/// <summary>
	/// Each X/XCon pair is a press flag and a held flag. X turns true only on the frame the axis
	/// crosses 0.5 while XCon was false. It then stays true until FixedUpdate consumes it, so a
	/// press between physics steps is not lost.
	/// </summary>
	private bool rightInput, rightInputCon, leftInput, leftInputCon, jumpInput, jumpInputCon, upInput, upInputCon,
		downInput, downInputCon, focusInput, focusInputCon, swapInput;

	// Components
	private Rigidbody2D rb2d;
	[HideInInspector]
	public Swappable selectedSwappable;
	private SpriteRenderer spriteRenderer, swapRangeSR, swapRangeBGSR, swapRangeHandSR;
	private GameObject swapCursor;
	private Animator animator;
	private AudioSource audioSource, clockAudioSource;
	private AudioClip footstepSFX, focusSFX, jumpSFX, swapSFX;

	// UI
	private RectTransform healthBar, focusBar, levelClear;
	private Image fade;
	#endregion
	
	#region Unity Callbacks

	// Use this for initialization
	private void Start()
	{
		health = maxHealth;
		rb2d = GetComponent<Rigidbody2D>();
		// SwapRange and its SwapBG and SwapHand children form the focus visuals, hidden by alpha
		// 0; its AudioSource plays the clock sound.
		swapRangeSR = transform.Find("SwapRange").GetComponent<SpriteRenderer>();
		swapRangeBGSR = swapRangeSR.transform.Find("SwapBG").GetComponent<SpriteRenderer>();
		swapRangeHandSR = swapRangeSR.transform.Find("SwapHand").GetComponent<SpriteRenderer>();
		// Scene objects are found by name, so each must exist at start or the GetComponent calls
		// here throw.
		swapCursor = GameObject.Find("SwapCursor");
		animator = GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		healthBar = GameObject.Find("HealthBar").GetComponent<RectTransform>();
		focusBar = GameObject.Find("FocusBar").GetComponent<RectTransform>();
		levelClear = GameObject.Find("LevelClear").GetComponent<RectTransform>();
		fade = GameObject.Find("Fade").GetComponent<Image>();
		audioSource = GetComponent<AudioSource>();
		clockAudioSource = swapRangeSR.GetComponent<AudioSource>();
		footstepSFX = Resources.Load<AudioClip>("Audio/SFX/footstep");
		focusSFX = Resources.Load<AudioClip>("Audio/SFX/focus");
		jumpSFX = Resources.Load<AudioClip>("Audio/SFX/jump");
		swapSFX = Resources.Load<AudioClip>("Audio/SFX/swap");
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Level clear
		if (transitioning)
		{
			// While transitioning, the player is pinned and Update returns early, so restart,
			// input polling and damage flicker are all skipped.
			rb2d.velocity = Vector2.zero;
			transitionTimer += Time.deltaTime;
			// The banner slides down from y = 360 over the first second; at transitionTimer 0.5 it
			// sits at 360 * 0.5^3 = 45.
			levelClear.anchoredPosition = new Vector2(0, 360 * Mathf.Pow(Mathf.Clamp01(1 - transitionTimer), 3));

			// Animations
			animator.SetInteger("VerticalDirection", 0);
			animator.SetBool("IsFocusing", false);
			animator.SetBool("IsMoving", false);

			// Fade
			if (transitionTimer >= 3)
			{
				// Fade runs from t = 3 to 4, for example alpha 0.5 at t = 3.5, and the title scene
				// loads once t reaches 4.
				fade.color = new Color(0, 0, 0, Mathf.Clamp01(transitionTimer - 3));

				if (transitionTimer >= 4) SceneManager.LoadScene("TitleScene");
			}

			return;
		}

		// Timer
		if (transitionTimer > 0) transitionTimer -= Time.deltaTime;
		// Fade-in at scene start: alpha falls with the timer from 1 to 0.
		fade.color = new Color(0, 0, 0, Mathf.Clamp01(transitionTimer));

		// Restart
		if (Input.GetAxis("Restart") > 0.5f)
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			return;
		}

		// Input
		if (Input.GetAxis("Horizontal") > 0.5f)
		{
			// Holding the stick yields one press: the first frame sets rightInput, and later
			// frames only keep rightInputCon true.
			if (!rightInputCon) rightInput = true;

			rightInputCon = true;
		}
		else rightInputCon = false;
		if (Input.GetAxis("Horizontal") < -0.5f)
		{
			if (!leftInputCon) leftInput = true;

			leftInputCon = true;
		}
		else leftInputCon = false;
		if (Input.GetAxis("Jump") > 0.5f)
		{
			if (!jumpInputCon) jumpInput = true;

			jumpInputCon = true;
		}
		else jumpInputCon = false;
		if (Input.GetAxis("Vertical") > 0.5f)
		{
			if (!upInputCon) upInput = true;

			upInputCon = true;
		}
		else upInputCon = false;
		if (Input.GetAxis("Vertical") < -0.5f)
		{
			if (!downInputCon) downInput = true;

			downInputCon = true;
		}
		else downInputCon = false;
		if (Input.GetAxis("Focus") > 0.5f)
		{
			if (!focusInputCon) focusInput = true;
			
			focusInputCon = true;
		}
		else focusInputCon = false;

		// Animations
		animator.SetBool("IsFocusing", swapping);
		// Uses the stored speed rather than the body's velocity, so only commanded horizontal
		// motion counts as moving.
		animator.SetBool("IsMoving", speed != 0);
		// grounded is cleared each physics step and set again by OnCollisionStay2D, so it reflects
		// contact from the latest step.
		animator.SetInteger("VerticalDirection", grounded ? 0 : (rb2d.velocity.y < 0 ? -1 : 1));

		// Face target
		if (swapping && selectedSwappable) facingRight = selectedSwappable.transform.position.x > transform.position.x;
		spriteRenderer.flipX = !facingRight;

		// I-Frames
		if (invulTimer > 0)
		{
			invulTimer -= Time.deltaTime;
			// Alpha swings between 0 and 1 as cos(30t), giving a flicker; the return skips the
			// reset to white until invulTimer runs out.
			spriteRenderer.color = new Color(1, 1, 1, (Mathf.Cos(invulTimer * 30) + 1) / 2);

			return;
		}
		spriteRenderer.color = Color.white;
	}

	// Physics calculation update
	private void FixedUpdate()
	{
		// Cancel input during transition
		if (transitioning) return;

		if (swapping)
		{
			swapTimer -= Time.fixedDeltaTime;

			// Perform swap
			if (jumpInput && controllable)
			{
				jumpInput = false;

				if (selectedSwappable)
				{
					Vector2 storedPosition = selectedSwappable.transform.position;
					selectedSwappable.transform.position = transform.position;

					// Do reactions
					var reactorComponents = selectedSwappable.GetComponents(typeof(ISelfSwapReactor));
					foreach (ISelfSwapReactor reactor in reactorComponents) reactor.OnSelfSwap();

					transform.position = storedPosition;
					swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
					selectedSwappable = null;

					swapTimer = maxSwapTimer;

					PlaySwap();
				
					// Returning here skips the final velocity write and the grounded reset for
					// this step.
					return; // Prevent slowdown for curent frame
				}
			}

			// Clear selection if out of range
			if (selectedSwappable && !swappablesInRange.Contains(selectedSwappable)) selectedSwappable = null;

			// Cursor swell
			if (cursorResizeTimer > 0) cursorResizeTimer -= Time.fixedDeltaTime;

			// Aim
			if (rightInput || leftInput || upInput || downInput)
			{
				if (controllable)
				{
					// Pressed directions are summed, so right plus up aims along (1, 1).
					Vector2 aimDirection = Vector2.zero;
					aimDirection += rightInput ? Vector2.right : Vector2.zero;
					aimDirection += leftInput ? Vector2.left : Vector2.zero;
					aimDirection += upInput ? Vector2.up : Vector2.zero;
					aimDirection += downInput ? Vector2.down : Vector2.zero;

					Swappable optimalSwappable = null;
					float optimalSwappableSelectionValue = 0; // Lower = better

					for (int i = 0; i < swappablesInRange.Count; i++)
					{
						// Don't select self or already selected
						if (!swappablesInRange[i] || selectedSwappable == swappablesInRange[i]) continue;

						// Calculate direction from self or selected
						Vector2 currentTargetDirection =
							selectedSwappable ? 
							swappablesInRange[i].transform.position - selectedSwappable.transform.position :
							swappablesInRange[i].transform.position - transform.position;

						// Check if outside target angle
						float angleBetweenTargetDirections = Vector2.Angle(aimDirection, currentTargetDirection);
						// Only candidates within 80 degrees of the aim count.
						if (angleBetweenTargetDirections >= 80) continue;

						// If angle is valid
						// How it's calculated:
						// curveFlatnessFormula(angleBetweenTargetDirections) * targetWeight

						// curveFlatnessFormula:
						// (a/90 + 1)^3
						// Takes in angleBetweenTargetDirections, where 90 is the max degrees of a selection available
						// 1 is target angle
						// a/90 ranges from 0 to 1
						// Meaning ranges from 1 to 2
						// Then cubed
						// 1^3 to 2^3

						// TargetWeight:
						// Normal magnitude

						float currentSelectionValue = (float)Math.Pow(angleBetweenTargetDirections / 90 + 1, 3) * currentTargetDirection.magnitude;

						// If no selected
						if (optimalSwappable == null)
						{
							optimalSwappable = swappablesInRange[i];
							optimalSwappableSelectionValue = currentSelectionValue;
						}
						// Check if closer to optimal
						else if (currentSelectionValue < optimalSwappableSelectionValue)
						{
							optimalSwappable = swappablesInRange[i];
							optimalSwappableSelectionValue = currentSelectionValue;
						}
					}

					// Clear Inputs
					rightInput = false;
					leftInput = false;
					upInput = false;
					downInput = false;

					if (optimalSwappable)
					{
						selectedSwappable = optimalSwappable;
						// Starts the cursor swell; scale is t^10 * 2 + 1, so 3 at t = 1 and about
						// 1.7 at t = 0.9.
						cursorResizeTimer = 1;
					}
				}
			}

			// Cancel swap
			if (!focusInputCon || swapTimer <= 0)
			{
				// Leaving focus divides by the same factors used on entry, so speed and vertical
				// velocity grow 20 times and gravity 400 times back to normal. TakeDamage and the
				// goal handler repeat this block.
				swapping = false;
				swapRangeSR.color = new Color(1, 1, 1, 0);
				swapRangeBGSR.color = new Color(1, 1, 1, 0);
				swapRangeHandSR.color = new Color(1, 1, 1, 0);
				swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				selectedSwappable = null;
				speed /= swapSlowMultiplier;
				rb2d.velocity = new Vector2(rb2d.velocity.x, rb2d.velocity.y / swapSlowMultiplier);
				rb2d.gravityScale /= swapSlowMultiplierSquared;
				currentSlowMultiplier = 1;
				currentSlowMultiplierSquared = 1;
				spriteRenderer.sortingLayerName = "Player";
				clockAudioSource.Stop();

				return;
			}

			// Cursor update
			if (selectedSwappable)
			{
				swapCursor.transform.position = selectedSwappable.GetComponent<Collider2D>().bounds.center;
				swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.9f);

				float currentCursorScale = cursorResizeTimer <= 0 ? 1 : Mathf.Pow(cursorResizeTimer, 10) * 2 + 1;
				swapCursor.transform.localScale = new Vector3(currentCursorScale,
					currentCursorScale, 1);
			}
			else
			{
				swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				swapCursor.transform.localScale = new Vector3(1, 1, 1);
				cursorResizeTimer = 0;
			}

			// Horizontal movement
			if (speed > 0)
			{
				// Friction during focus is also slowed: 1.5 * 0.05 = 0.075 per step, clamped so it
				// never crosses zero.
				speed -= 1.5f * accelConst * swapSlowMultiplier;

				if (speed < 0) speed = 0;
			}
			else if (speed < 0)
			{
				speed += 1.5f * accelConst * swapSlowMultiplier;

				if (speed > 0) speed = 0;
			}
			rb2d.velocity = new Vector2(speed, rb2d.velocity.y);

			// The hand turns one full circle over the focus time; with swapTimer at 1.5 of 3 it
			// sits at -180 degrees.
			swapRangeHandSR.transform.rotation = Quaternion.Euler(0, 0, (1 - (swapTimer / maxSwapTimer)) * -360);
		}
		else
		{
			// Focus
			if (focusInput && controllable)
			{
				// Entering focus clears all pending presses so none of them carries into aiming or
				// swapping.
				swapping = true;
				swapRangeSR.color = new Color(1, 1, 1, 0.8f);
				swapRangeBGSR.color = new Color(1, 1, 1, 0.7f);
				swapRangeHandSR.color = new Color(1, 1, 1, 0.8f);
				swapRangeHandSR.transform.rotation = Quaternion.identity;
				swapTimer = maxSwapTimer;
				focusInput = false;
				swapInput = false;
				rightInput = false;
				leftInput = false;
				upInput = false;
				downInput = false;
				// Speed and vertical velocity shrink to 5 percent and gravity to 0.25 percent,
				// which keeps the player's arc while slowing it.
				speed *= swapSlowMultiplier;
				rb2d.velocity = new Vector2(rb2d.velocity.x, rb2d.velocity.y * swapSlowMultiplier);
				rb2d.gravityScale *= swapSlowMultiplierSquared;
				currentSlowMultiplier = swapSlowMultiplier;
				currentSlowMultiplierSquared = swapSlowMultiplierSquared;
				spriteRenderer.sortingLayerName = "Effects";
				clockAudioSource.Play();

				PlayFocus();

				// Returning skips the final velocity write, so the slowed velocity set above is
				// kept for this step.
				return; // Prevent normal movement for one frame
			}

			// Horizontal movement
			if (rightInputCon && controllable)
			{
				facingRight = true;
				rightInput = false;
				leftInput = false;

                // Reversing direction first drops speed to zero; after that speed climbs by 0.8
                // per step up to maxSpeed, about ten steps.
                if (speed < 0)
                {
					speed = 0;
                }
				else if (speed < maxSpeed)
                {
					speed += 0.8f * accelConst;
                }
				else
                {
					speed = maxSpeed;
                }
			}
			else if (leftInputCon && controllable)
			{
				facingRight = false;
				leftInput = false;
				rightInput = false;

				if (speed > 0)
				{
					speed = 0;
				}
				else if (speed > -maxSpeed)
				{
					speed -= 0.8f * accelConst;
				}
				else
				{
					speed = -maxSpeed;
				}
			}
			else if (speed > 0)
			{
				// With no direction held, speed decays by 1.5 per step and is clamped at zero.
				speed -= 1.5f * accelConst;

				if (speed < 0) speed = 0;
			}
			else if (speed < 0)
			{
				speed += 1.5f * accelConst;

				if (speed > 0) speed = 0;
			}

			// Jumping
			if (jumping)
			{
                if (jumpInputCon && controllable)
                {
					if (jumpExtensionTimer > 0) jumpExtensionTimer -= Time.fixedDeltaTime;
				}
				else
                {
					// jumping ends when the button is released or control is lost.
					jumping = false;
                }
			}

			// Jump request
			if (jumpInput && controllable)
			{
				jumpInput = false;
				// A grounded jump sets upward velocity to 15; an air jump sets 18 and spends
				// doubleJumpAllowed until the next ground contact.
				if (grounded || doubleJumpAllowed)
				{
					// Double jump
					if (!grounded)
                    {
						doubleJumpAllowed = false;
						jumpExtensionTimer = 0.5f;
						rb2d.velocity = new Vector2(rb2d.velocity.x, 18);
						jumping = true;
						PlayJump();
                    }
					else
                    {
						jumpExtensionTimer = 0.5f;
						rb2d.velocity = new Vector2(rb2d.velocity.x, 15);
						jumping = true;
						PlayJump();
					}
				}
			}
		}

		// Facing follows the sign of speed, which also overrides the target-facing set in Update.
		if (speed != 0) facingRight = speed > 0; // Special case for falling into target
		rb2d.velocity = new Vector2(speed, rb2d.velocity.y);
		// Collision callbacks run after FixedUpdate in each physics step, so a standing player is
		// marked grounded again before Update reads it.
		grounded = false;
	}

    private void LateUpdate()
    {
		// The health bar is 200 wide when full, for example 100 at 25 of 50 health.
		healthBar.sizeDelta = new Vector2(200 * (health / maxHealth), 8);
		// Outside focus the focus bar shows full at 100.
		focusBar.sizeDelta = new Vector2(swapping ? 100 * (swapTimer / maxSwapTimer) : 100, 8);
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		// Check for ground
		if (collision.collider.CompareTag("Terrain"))
		{
			foreach (ContactPoint2D contactPoint in collision.contacts)
			{
				// Check for angle, facing up
				if (Vector2.Angle(Vector2.up, contactPoint.normal) < 45)
				{
					doubleJumpAllowed = true;
					grounded = true;

					// Special behaviour, level clear
					if (collision.collider.gameObject.name == "Goal" && !transitioning)
                    {
						transitioning = true;
						swapping = false;
						swapRangeSR.color = new Color(1, 1, 1, 0);
						swapRangeBGSR.color = new Color(1, 1, 1, 0);
						swapRangeHandSR.color = new Color(1, 1, 1, 0);
						swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
						selectedSwappable = null;
						speed /= swapSlowMultiplier;
						rb2d.velocity = new Vector2(rb2d.velocity.x, rb2d.velocity.y / swapSlowMultiplier);
						rb2d.gravityScale /= swapSlowMultiplierSquared;
						currentSlowMultiplier = 1;
						currentSlowMultiplierSquared = 1;
						spriteRenderer.sortingLayerName = "Player";
						clockAudioSource.Stop();

						Camera.main.transform.Find("AudioSource").GetComponent<AudioSource>().PlayOneShot(
							Resources.Load<AudioClip>("Audio/SFX/fanfare"), 0.1f);

						string sceneName = SceneManager.GetActiveScene().name;
						// Scenes with other names set no stage flag.
						if (sceneName == "Level1") stage1Clear = true;
						else if (sceneName == "Level2") stage2Clear = true;
						else if (sceneName == "Level3") stage3Clear = true;
					}
				}
			}
		}
	}
	#endregion

	#region Other Methods
	public void AddSwappable(Swappable swappable)
	{
		// Swappable calls this on every trigger stay, so the Contains check keeps each entry
		// single.
		if (!swappablesInRange.Contains(swappable)) swappablesInRange.Add(swappable);
	}

	public void RemoveSwappable(Swappable swappable)
	{
		// Removing an absent swappable does nothing.
		swappablesInRange.Remove(swappable);
	}

	/// <summary>
	/// While invulTimer is above zero, hits are ignored. A landed hit starts one second of
	/// invulnerability and sets controllable to false until SetControllable runs. It also leaves
	/// focus, and loads GameOver once health reaches zero.
	/// </summary>
	public void TakeDamage(float damage)
    {
		// Prevent damage during transitions
		if (transitioning) return;

		// I-Frames
		if (invulTimer <= 0)
        {
			health -= damage;
			invulTimer = 1;

			// Freeze during damage
			controllable = false;
			animator.SetTrigger("Damage");

			// Cancel focus during damage
			if (swapping)
            {
				swapping = false;
				swapRangeSR.color = new Color(1, 1, 1, 0);
				swapRangeBGSR.color = new Color(1, 1, 1, 0);
				swapRangeHandSR.color = new Color(1, 1, 1, 0);
				swapCursor.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				selectedSwappable = null;
				speed /= swapSlowMultiplier;
				rb2d.velocity = new Vector2(rb2d.velocity.x, rb2d.velocity.y / swapSlowMultiplier);
				rb2d.gravityScale /= swapSlowMultiplierSquared;
				currentSlowMultiplier = 1;
				currentSlowMultiplierSquared = 1;
				spriteRenderer.sortingLayerName = "Player";
				clockAudioSource.Stop();
			}

			if (health <= 0) SceneManager.LoadScene("GameOver");
		}
    }

    public void SetControllable()
    {
		controllable = true;
	}

	public void PlayFootstep()
    {
		// Pitch is randomized to 0.9 to 1.1 per sound; PlayFocus resets it to 1.
		audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		audioSource.PlayOneShot(footstepSFX, 0.2f);
	}

	public void PlayFocus()
    {
		audioSource.pitch = 1;
		audioSource.PlayOneShot(focusSFX, 0.2f);
    }

	public void PlayJump()
	{
		audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		audioSource.PlayOneShot(jumpSFX, 0.2f);
	}

	public void PlaySwap()
	{
		audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		audioSource.PlayOneShot(swapSFX, 0.04f);
	}
	#endregion
}
