/// <summary>
/// VManagerScript indexes its prefab arrays by this order, and Scenes compares values with it.
/// </summary>
public enum VehicleType {
	Car,
	SUV,
	Vantop,
	Bike,
	Father,
	Boy
}

public enum LightPosition {
	DayTime,
	NightTime
}
