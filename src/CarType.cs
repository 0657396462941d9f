/// <summary>
/// Ids of the cars (4xx) and their prefab paths under a Resources folder.
/// </summary>
public class CarType {

	public const string PREFIX_CAR = "cars/";

	public const int CAR1 = 401;
	public const int CAR2 = 402;
	public const int CAR3 = 403;
	public const int CAR4 = 404;

	public static string getResourceFileName(int carType) {
		switch(carType) {
		case CAR1:
			return PREFIX_CAR + "car1";
		case CAR2:
			return PREFIX_CAR + "car2";
		case CAR3:
			return PREFIX_CAR + "car3";
		case CAR4:
			return PREFIX_CAR + "car4";
		default:
			return null;
		}
	}
}
