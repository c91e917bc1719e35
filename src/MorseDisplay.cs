/*
 * Blinks an int sequence on the Animator bool "isOn" in an endless coroutine. A 0 lights for
 * _dotTime and a 1 for _dashTime, each followed by _shortPauseTime dark, and a _longPauseTime dark
 * gap comes before the sequence repeats, all in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MorseDisplay : MonoBehaviour
{
    [SerializeField]
    private Animator _lightAnimator;

    private int[] _sequence;
    private int _currentSeqPoint;

    private float _longPauseTime = 1.5f;
    private float _shortPauseTime = 0.4f;
    private float _dotTime = 0.4f;
    private float _dashTime = 1.2f;

    public void StartSequence(int[] sequence)
    {
        _lightAnimator.SetBool("isOn", false);

        _sequence = sequence;
        _currentSeqPoint = 0;
        StartCoroutine(CoR_MorseSequenceLoop());

    }

    /// <summary>
    /// For [0, 0, 1], one cycle is 0.4 on, 0.4 off, 0.4 on, 0.4 off, 1.2 on, 0.4 off, then 1.5 off,
    /// which is 4.7 seconds in all. A value other than 0 or 1 leaves the light off and only waits
    /// the short pause.
    /// </summary>
    private IEnumerator CoR_MorseSequenceLoop()
    {
        while (true)
        {
            if(_currentSeqPoint >= _sequence.Length)
            {
                _currentSeqPoint = 0;
                _lightAnimator.SetBool("isOn", false);
                yield return new WaitForSeconds(_longPauseTime);
            }
            else
            {
                if(_sequence[_currentSeqPoint] == 0)
                {
                    _lightAnimator.SetBool("isOn", true);
                    yield return new WaitForSeconds(_dotTime);
                    _lightAnimator.SetBool("isOn", false);

                }
                else if(_sequence[_currentSeqPoint] == 1)
                {
                    _lightAnimator.SetBool("isOn", true);
                    yield return new WaitForSeconds(_dashTime);
                    _lightAnimator.SetBool("isOn", false);
                }

                yield return new WaitForSeconds(_shortPauseTime);

                _currentSeqPoint++;
            }
        }
    }

    /// <summary>
    /// Stopping every coroutine on this component ends the loop, and the light is then forced off.
    /// </summary>
    public void DisableAfterDisarmed()
    {
        StopAllCoroutines();
        _lightAnimator.SetBool("isOn", false);
    }
}
