// Stand-in for the GoKit tween library: Go.to tweens float properties of an object over a duration
// after a delay, ticked every frame by a behaviour of its own.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class TweenConfig
{
	public float delay;
	public List<KeyValuePair<string, float>> floatProps = new List<KeyValuePair<string, float>>();

	public TweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public TweenConfig floatProp(string propertyName, float endValue)
	{
		floatProps.Add(new KeyValuePair<string, float>(propertyName, endValue));
		return this;
	}
}

public class GoTween
{
	private object _target;
	private float _duration;
	private TweenConfig _config;
	private float _elapsed;
	private float[] _startValues;

	public GoTween(object target, float duration, TweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
	}

	public bool isComplete { get { return _elapsed >= _config.delay + _duration; } }

	private PropertyInfo Property(string name)
	{
		return _target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
	}

	/// <summary>
	/// The start values are taken when the delay is over, then the properties move linearly.
	/// </summary>
	public void Update(float deltaTime)
	{
		_elapsed += deltaTime;
		if (_elapsed < _config.delay)
			return;
		if (_startValues == null)
		{
			_startValues = new float[_config.floatProps.Count];
			for (int i = 0; i < _startValues.Length; i++)
				_startValues[i] = (float)Property(_config.floatProps[i].Key).GetValue(_target);
		}
		float t = _duration > 0 ? Mathf.Clamp01((_elapsed - _config.delay) / _duration) : 1;
		for (int i = 0; i < _startValues.Length; i++)
			Property(_config.floatProps[i].Key).SetValue(_target, Mathf.Lerp(_startValues[i], _config.floatProps[i].Value, t));
	}
}

public class Go : MonoBehaviour
{
	private static Go _instance;
	private List<GoTween> _tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, TweenConfig config)
	{
		if (_instance == null || _instance.gameObject.GetComponent<Go>() == null)
			_instance = new GameObject("GoKit").AddComponent<Go>();
		GoTween tween = new GoTween(target, duration, config);
		_instance._tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (GoTween tween in _tweens.ToArray())
		{
			tween.Update(Time.deltaTime);
			if (tween.isComplete)
				_tweens.Remove(tween);
		}
	}
}
