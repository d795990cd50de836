/// <summary>
/// What DataModelFile.ReadThriftDMConfig tells about the stored data model: its version (the
/// model's infoDM.version), its hash (lowercase hex SHA-1 of the file's bytes, compared with the
/// server session's) and the base URL its asset bundles are fetched from.
/// </summary>
public class ConnectDataModel
{
	public int version;
	public string hash;
	public string assetUrl;
}
