/*
 * Base class that gives every derived table an auto-increment integer Id primary key.
 */
using SQLite;

namespace obsaTec.Database.Models
{
	public abstract class BaseDataBaseModel
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
	}
}
