/// <summary>
/// Game enums for field types four to ten, chip colours and chip colour modes.
/// </summary>
public enum FieldType
{
	four,
	five,
	six,
	seven,
	eight,
	nine,
	ten
}

public enum ChipsType
{
	Null,
	Blue,
	Cerulean,
	Green,
	Orange,
	Pink,
	White,
	Yellow
}

public enum ChipColorType
{
	normal,
	gray
}
