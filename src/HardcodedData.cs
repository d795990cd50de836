/// <summary>
/// Declares a constructor and two static fill methods, each with an empty body.
/// </summary>
public class HardcodedData
{
	public HardcodedData()
	{
	}

	public static void fillDataModelUnharcodingDM()
	{
	}

	public static void fillDataModel()
	{
	}
}
