/*
 * Runs the bomb countdown display and its sounds. SetUpTimer adds 25 s to the given time, resets
 * the distractions and the tick pairing, and syncs with the background tick player. StartTimer
 * then begins a once-per-second CountDown that draws the digits and helper timer, ticks, beeps
 * near the end and explodes at zero. SubtractTimeOnFail stops this, drains the time quickly over a
 * span set by the penalty size, and restarts CountDown afterwards. CoverIsOn chooses muffled or
 * normal ticks and gates the minute blink and music.
 */
using UnityEngine;
using System.Collections;

public class CountDownTimer : MonoBehaviour {

	[Header("Prefabs")]
	public GameObject backgroundTicksPlayerPrefab;

	[Header("Sounds")]
	public AudioClip normalTickSoundA;
	[Header("Sounds")]
	public AudioClip normalTickSoundB;
	private AudioClip tickSound1;
	private AudioClip tickSound2;
	private bool CoverIsOn = true;
	public AudioClip muffledTickSoundA;
	public AudioClip muffledTickSoundB;
	public AudioClip finalBeepsSound;
	public AudioClip fastTimeSound;
	public AudioClip bombArmSound;
	public AudioClip onMinuteMusic;
	public AudioClip timePassOnFailSound;

	[Header("Sprites")]
	public SpriteRenderer[] digitPlaceholders;
	public Sprite[] digits;

	public int minutesValue;
	public int secondsValue;
	public bool isTimerStarted;

	[Header("Setup")]
	public int BeepsStartAtSeconds = 30;
	public int currentTimeLeft = 300;
	public int startingTimeTillBoom = 300;

	private HelperTimer helperTimer;
	private TimeSubtractionDisplay subtracitonDisplay;
	private AudioSource audioSource;
	private Animator anim;
	private OverlayBehaviour overlay;
	private DistractionEffects effects;
	private int fastInvokeTargetTimeLeft = 300;		
	private Color digitsOriginalColor;

	private void Awake()
	{
		// Creates the background tick player only when no instance exists, so repeated loads don't
		// add another.
		if (MenuBackgroundTicks.Instance == null)
		{
			Instantiate (backgroundTicksPlayerPrefab);
		}
	}

	void Start () 
	{
		helperTimer = FindObjectOfType<HelperTimer>();
		subtracitonDisplay = FindObjectOfType<TimeSubtractionDisplay>();
		audioSource = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		overlay = FindObjectOfType<OverlayBehaviour>();
		effects = FindObjectOfType<DistractionEffects>();
		if (CoverIsOn) 
		{
			tickSound1 = muffledTickSoundA;
			tickSound2 = muffledTickSoundB;
		}
		digitsOriginalColor = digitPlaceholders[0].color;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void SetUpTimer(int timeTillBoom)
	{
		// Both the remaining and the starting values include the extra 25 seconds.
		currentTimeLeft = timeTillBoom + 25;
		startingTimeTillBoom = currentTimeLeft;

		CancelInvoke("CountDown");
		effects.DistractionSetUp (startingTimeTillBoom);
		SetupTickSound ();

		MenuBackgroundTicks.Instance.SyncTimerToAudio(this);
	}

	private void SetupTickSound ()
	{
		// Pairs the clips by parity so the first tick after setup plays clip A whatever the
		// starting value; CountDown plays tickSound2 on even values and tickSound1 on odd ones.
		if (currentTimeLeft % 2 == 0)
		{
			tickSound1 = muffledTickSoundA;
			tickSound2 = muffledTickSoundB;
		}
		else 
		{
			tickSound1 = muffledTickSoundB;
			tickSound2 = muffledTickSoundA;
		}
	}

	public void StartTimer()
	{
		isTimerStarted = true;
		InvokeRepeating("CountDown", 1, 1);
		effects.StartEffectsChecking();
	}

	private void CalculateMinutesAndSeconds (int totalSeconds)
	{
		// Integer division already floors; e.g. 125 gives 2 minutes and 5 seconds.
		minutesValue = Mathf.FloorToInt(totalSeconds / 60);
		secondsValue = totalSeconds - ( minutesValue * 60);
	}

	public int[] IndexesToDisplay (int value)
	{
		int[] digitIndexes = new int[2];

		// Splits a value into tens and units; e.g. 47 gives [4, 7] and 7 gives [0, 7].
		if (value < 10)
		{
			digitIndexes[0] = 0;
			digitIndexes[1] = value;
		}
		else
		{
			digitIndexes[0] = Mathf.FloorToInt(value/10);
			digitIndexes[1] = value - (digitIndexes[0] * 10);
		}

		return digitIndexes;
	}

	private void DisplayTime (int totalSeconds)
	{
		CalculateMinutesAndSeconds(totalSeconds);

		// The first two placeholders show minutes and the last two show seconds, so at least four
		// renderers are needed.
		for (int i = 0; i < 2; i++)
		{
			digitPlaceholders[i].sprite = digits[IndexesToDisplay(minutesValue)[i]];
		}

		for (int i = 2; i < 4; i++)
		{
			digitPlaceholders[i].sprite = digits[IndexesToDisplay(secondsValue)[i-2]];
		}	

		helperTimer.DisplayHelperTime(minutesValue, secondsValue);
	}

	//INVOKED
	private void CountDown ()
	{
		if (currentTimeLeft > 0)
		{
			currentTimeLeft -=1;
			DisplayTime(currentTimeLeft);

			// Keeps the penalty baseline in step with the displayed time.
			fastInvokeTargetTimeLeft = currentTimeLeft;

			//BLINK TIMER ON A NEW MINUTE + INCREASE MUSIC
			if (currentTimeLeft % 60 == 0 && !CoverIsOn)
			{
				BlinkTimers();
			}

			// Plays the minute music 3 s before each minute mark, e.g. at 63 and 123, but not at
			// 3.
			if (currentTimeLeft != 3 && (currentTimeLeft-3) % 60 == 0 && !CoverIsOn)
			{
				SoundManager.Instance.PlayMusic(onMinuteMusic, 1.6f);
			}

			//BEEP IN THE LAST N SECONDS
			if (currentTimeLeft <= BeepsStartAtSeconds)
			{
				// Each beep also raises the pitch by 1/BeepsStartAtSeconds, so 30 beeps add 1.0 at
				// the default setting.
				PlayOneSoundAndAdjustPitch();
			}

			//TICK
			if (currentTimeLeft > 0 && currentTimeLeft % 2 == 0)
			{
				SoundManager.Instance.PlaySingle(tickSound2, true, 0.2f);
			}
			else if (currentTimeLeft > 0 && currentTimeLeft % 2 != 0)
			{
				SoundManager.Instance.PlaySingle(tickSound1, true, 0.2f);
			}
		}
		else if (currentTimeLeft <= 0)
		{
			SoundManager.Instance.PlaySingle (bombArmSound, true, 1f);
			CancelInvoke ("CountDown");
			overlay.ExplodeAndEndLevel(false);
		}
	}

	public void SubtractTimeOnFail (int secondsToSubtract)
	{
		// CancelInvoke without arguments stops every pending invoke here, including CountDown, so
		// the clock halts during the penalty.
		CancelInvoke();
		// Penalties stack on this target rather than on the displayed time. A second failure
		// during a drain lowers the target further, and the new drain starts from wherever the
		// display has reached.
		fastInvokeTargetTimeLeft -= secondsToSubtract;

		if (fastInvokeTargetTimeLeft <= 0)
		{
			SoundManager.Instance.PlaySingle (bombArmSound, true, 1f);
			overlay.ExplodeAndEndLevel(false);
			StopAllCoroutines();
			return;
		}

		StopAllCoroutines();
		StartCoroutine(SubtractTimeDelayed(0.6f, fastInvokeTargetTimeLeft));
		BlinkTimers();
	}

	private float SubtractTimeSpan (int targetTimeLeft)
	{
		// e.g. a drop of 5 drains in 0.5 s, a drop of 15 in 1 s, and a drop of 20 or more in 3 s.
		int _subtractAmount = currentTimeLeft - targetTimeLeft;

		if (_subtractAmount < 10)
		{
			return 0.5f;
		}
		else if (_subtractAmount >= 10 && _subtractAmount < 20)
		{
			return 1f;
		}
		else if (_subtractAmount >= 20)
		{
			return 3f;
		}
		else
		{
			return 1f;
		}
	}

	private IEnumerator SubtractTimeDelayed (float delay, int targetTimeLeft)
	{
		yield return new WaitForSeconds (delay);

		audioSource.clip = fastTimeSound;
		audioSource.loop = true;
		audioSource.Play();
		StartCoroutine(SubtractTime (targetTimeLeft, SubtractTimeSpan(targetTimeLeft)));
	}

	private IEnumerator SubtractTime (int targetTimeLeft, float time)
	{

		float startingTimeLeft = currentTimeLeft;
		float timeLeft = currentTimeLeft;

		// The subtraction display appears only for drops of more than 10 seconds.
		if (currentTimeLeft - targetTimeLeft > 10)
		{
			subtracitonDisplay.Activate();
		}

		//fast decreasing
		while (currentTimeLeft > targetTimeLeft)
		{
			// The rate spreads the whole drop over the span; e.g. 60 s over 3 s drains 20 per
			// second. Truncation to int ends the loop once timeLeft falls below target + 1.
			timeLeft -= (((startingTimeLeft - targetTimeLeft) / time) * Time.deltaTime);
			currentTimeLeft = (int)(timeLeft);
			helperTimer.SetDigitsEnalrged(true);
			DisplayTime (currentTimeLeft);
			// If the drain passes zero the level ends here, and StopAllCoroutines keeps this
			// coroutine from resuming after the yield.
			if (currentTimeLeft <= 0)
			{
				SoundManager.Instance.PlaySingle (bombArmSound, true, 1f);
				subtracitonDisplay.Disactivate(true);
				overlay.ExplodeAndEndLevel(false);
				StopAllCoroutines();
			}
			yield return null;
		}

		//fast decreasing finished
		helperTimer.SetDigitsEnalrged(false);
		subtracitonDisplay.Disactivate(false);
		audioSource.loop = false;
		audioSource.Stop();
		DisplayTime (currentTimeLeft);
		// Zero delay makes the first regular tick follow the drain at once.
		InvokeRepeating("CountDown", 0f, 1f);
	}

	public void BlinkTimers()
	{
		anim.SetTrigger ("blink");

		// The digits stay red until ResetTimerColor restores the color saved in Start.
		foreach (SpriteRenderer digit in digitPlaceholders)
		{
			digit.color = Color.red;
		}

		helperTimer.Blink();
	}

	public void ResetTimerColor()
	{
		foreach (SpriteRenderer digit in digitPlaceholders)
		{
			digit.color = digitsOriginalColor;
		}
	}

	public void StopTimer()
	{
		CancelInvoke("CountDown");
	}

	public void SwitchOff()
	{
		anim.SetTrigger("switchOff");
	}

	public void AdjustTickSoundForCoverRemoval ()
	{
		// Keeps the same A/B order as the muffled pair, so the tick alternation carries on
		// unbroken.
		if (tickSound1 == muffledTickSoundA)
		{
			tickSound1 = normalTickSoundA;
			tickSound2 = normalTickSoundB;
		}
		else
		{
			tickSound1 = normalTickSoundB;
			tickSound2 = normalTickSoundA;
		}

		CoverIsOn = false;
	}

	private void PlayOneSoundAndAdjustPitch ()
	{
		audioSource.PlayOneShot(finalBeepsSound);
		// The pitch change persists on the AudioSource across beeps.
		audioSource.pitch += (1 / (float)BeepsStartAtSeconds);
	}
}
