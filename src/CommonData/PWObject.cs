namespace DalleRex.CommonData
{
	/// <summary>
	/// A browse-tree node as the host hands it to plug-ins.
	/// </summary>
	public class PWObject : BasePWObject
	{
		public ObjectType DataObjectType;
	}
}
