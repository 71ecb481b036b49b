/// <summary>
/// Four collision kinds, valued 0 to 3: left fence, right fence, road, vehicle.
/// </summary>
public enum CollisionLayers
{
	FenceLeft,
	FenceRight,
	Road,
	Vehicle
}
