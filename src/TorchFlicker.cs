/*
 * Makes a Light flicker by sweeping its range back and forth between two bounds at a randomly
 * varying speed, and by randomly dimming and restoring its intensity by a fixed factor.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TorchFlicker : MonoBehaviour
{
    #region Intensity Fields
    [Header("IntensitySettings")]
    [SerializeField]
    [Range(1, 5)]
    private float _intensityMod = 1.2f;
    #endregion
    #region Range Fields
    [Header("RangeSettings")]
    [SerializeField]
    [Range(0, 5)]
    private float _minSpeed;
    [Range(0, 5)]
    [SerializeField]
    private float _maxSpeed;

    [SerializeField]
    [Range(0, 20)]
    private float _minRange;
    [Range(0, 20)]
    [SerializeField]
    private float _maxRange;
    #endregion
    #region Chance Settings
    [Range(0, 100)]
    [SerializeField]
    private int _offChance;
    [SerializeField]
    [Range(0, 100)]
    private int _onChance;
    #endregion

    #region Private Fields
    private Light _light;
    private float _rangeSweep;
    private int _direction = 1;
    private bool _intensityOff;
    #endregion

    /// <summary>
    /// Keeps each maximum at or above its minimum in the editor, so the random speed and the lerped
    /// range stay ordered.
    /// </summary>
    private void OnValidate()
    {
        if (_maxSpeed < _minSpeed)
            _maxSpeed = _minSpeed;
        if (_maxRange < _minRange)
            _maxRange = _minRange;
    }

    private void Start()
    {
        _light = GetComponent<Light>();
    }

    private void Update()
    {
        _rangeSweep += Time.deltaTime * Random.Range(_minSpeed, _maxSpeed) * _direction;

        // The direction flips at either end, and the clamp keeps any overshoot from leaving the 0
        // to 1 range.
        if (_rangeSweep >= 1 || _rangeSweep <= 0)
        {
            _direction *= -1;
        }
        _rangeSweep = Mathf.Clamp(_rangeSweep, 0, 1);
        _light.range = Mathf.Lerp(_minRange, _maxRange, _rangeSweep);

        // The integer Random.Range excludes 101, giving 0 to 100; with _offChance 30, dimming
        // happens when rand is 0 to 29.
        var rand = Random.Range(0, 101);
        if (!_intensityOff && rand < _offChance)
        {
            // Dividing and later multiplying by the same factor restores the intensity, for
            // example 1.2 to 1.0 and back to 1.2; _intensityOff keeps the two steps alternating.
            _light.intensity /= _intensityMod;
            _intensityOff = true;
        }
        else if (_intensityOff && rand < _onChance)
        {
            _light.intensity *= _intensityMod;
            _intensityOff = false;
        }
    }
}
