/*
 * Integer result codes for BrivaNix, where 0 means success and 1 means an unknown error.
 */
namespace BrivaNix
{    
  	public static class BrivaNixErrorCode{
		// 成功
		public const int SUCCESS = 0;
		public const int UNKNOW_ERROR = 1;
	}
}
