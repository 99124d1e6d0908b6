/*
 * Enum of four user-related service operations, valued 0 to 3 in order.
 */
namespace Melrilin.WebApp.Utility.Service
{
	public enum ServiceMethod
	{
		CheckUser,AddUser,ChangeUser,DeleteUser
	}
}
