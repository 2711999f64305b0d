/*
 * Exposes a current speed and a maximum speed as read-only floats.
 */
using UnityEngine;

public interface ISpeedReporter {
	float Speed { get; }
	float MaxSpeed { get; }
}
