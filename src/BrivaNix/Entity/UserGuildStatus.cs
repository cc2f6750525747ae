namespace BrivaNix.Entity
{
	/// <summary>
	/// 成员当前公会的状态
	/// </summary>
	public enum UserGuildStatus
	{
		/// 无
		NOT_YET,
		/// 发送申请
		ALREADY_SEND_APPLICATION,
		/// 已经加入公会
		ALREADY_JOIN_GUILD
	}

}
