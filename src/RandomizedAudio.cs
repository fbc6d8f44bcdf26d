/*
 * Plays the attached sequencer once after a randomized delay, and only if a random roll made in
 * Awake passes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSequencer))]
public class RandomizedAudio : MonoBehaviour
{
    [SerializeField]
    private int _chance = 1;
    [SerializeField]
    private int _odds = 100;

    [SerializeField]
    private float _delay = 60.0f;
    [SerializeField]
    private float _delayVariant = 20.0f;

    [SerializeField]
    private bool _willPlay;

    private AudioSequencer _audioSequencer;
    private float _countDown;
    private bool _hasPlayed;

    void Awake()
    {
        _audioSequencer = GetComponent<AudioSequencer>();

        // With the defaults, the delay falls between 40 and 80 seconds.
        _countDown = _delay + Random.Range(-_delayVariant, _delayVariant);

        // The int roll excludes _odds and passes at or below _chance. With 1 and 100, the values 0
        // and 1 pass, a 2 in 100 chance; a failed roll disables Update.
        enabled = Random.Range(0, _odds) <= _chance;
    }

    void Update()
    {
        if (_hasPlayed)
            return;

        _countDown -= Time.deltaTime;
        if (_countDown <= 0.0f)
        {
            _audioSequencer.Play();
            _hasPlayed = true;

            enabled = false;
        }
    }
}
