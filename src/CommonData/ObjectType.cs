namespace DalleRex.CommonData
{
	/// <summary>
	/// Kinds of node in the host's browse tree: a site is a DataSourceRoot and each series under it
	/// a LoggingFunction.
	/// </summary>
	public enum ObjectType
	{
		LoggingFunction,
		DataSourceRoot,
		Site
	}
}
