/*
 * Row type for locally stored user details in SQLite, keyed by Id, which is a different column
 * from UserID.
 */
using System;
using SQLite;

namespace BriroMex
{
	public class LUser
	{
		[PrimaryKey]
		public int Id { get; set; }
		public int UserID { get; set; }
		public string Name { get; set; }
		public string Password { get; set; }
		public string UserNotify { get; set; }
		public string Image { get; set; }
		public DateTime EntegrationTime { get; set; }
		public bool RememberMe { get; set; }
		public bool RemindMe { get; set; }

	}
}
