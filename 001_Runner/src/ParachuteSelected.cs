/// <summary>
/// Parachute skins; the value is the saved int and the index into the skin arrays.
/// </summary>
public enum ParachuteSelected
{
	SkinDefault = 0,
	Skin1 = 1,
	Skin2 = 2,
	Skin3 = 3,
	Skin4 = 4,
	Skin5 = 5
}
