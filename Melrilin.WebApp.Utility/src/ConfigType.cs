/*
 * Int-backed enum of six configuration kinds, valued 0 to 5 in order.
 */
namespace Melrilin.WebApp.Utility
{
	public enum ConfigType
	{
		SiteConfig,Modules,AdoCmd,Language,System,AppSetting
	}
}
