// Stand-in for the product's utility library Valmebex.Utilities: ResourceManagerEx is a plain
// ResourceManager.
using System.Reflection;
using System.Resources;

namespace Valmebex.Utilities
{
	public class ResourceManagerEx : ResourceManager
	{
		public ResourceManagerEx(string a_strBaseName, Assembly a_objAssembly) : base(a_strBaseName, a_objAssembly)
		{
		}
	}
}
