namespace Assets.Scripts.Other.UI
{
	/// <summary>
	/// The nine points of a rect: its corners, the middles of its edges and its centre. NORTH is
	/// the top edge.
	/// </summary>
	public enum Anchor
	{
		NORTH_WEST,
		NORTH,
		NORTH_EAST,
		WEST,
		CENTRE,
		EAST,
		SOUTH_WEST,
		SOUTH,
		SOUTH_EAST
	}
}
