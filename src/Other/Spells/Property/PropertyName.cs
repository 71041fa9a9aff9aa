namespace Assets.Scripts.Other.Spells.Property
{
	/// <summary>
	/// The names of the properties a spell reads. Each name is also the element name of its
	/// definition in the property files and the master list.
	/// </summary>
	public enum PropertyName
	{
		COLOR_PALETTE,
		CAST_AUDIO,
		RICOCHET_AUDIO,
		FAIL_AUDIO,
		HIT_AUDIO,
		CONTINUOUS_AUDIO,
		CHARGE_AUDIO,
		DAMAGE,
		HEAL,
		VELOCITY,
		QUANTITY,
		RANGE,
		CHARGE_TIME,
		TIME_BETWEEN_CASTS,
		MAX_CASTING_AIM_SPEED,
		CASTING_MOVE_SPEED_MULTIPLIER,
		CASTING_ROTATE_SPEED_MULTIPLIER,
		SCALE,
		MAX_CONTINUOUS_CAST_TIME,
		ACCURACY
	}
}
