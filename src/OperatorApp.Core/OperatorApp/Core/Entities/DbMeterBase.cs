/*
 * Fields shared by ordinary and replacement meters: identity, name, address, comment, owning point
 * and a sent flag.
 */
namespace OperatorApp.Core.Entities;


public class DbMeterBase
{
	public int MeterId { get; set; }

	public string Name { get; set; }

	public string Address { get; set; }

	public string Comment { get; set; }

	public DbPoint Point { get; set; }

	public bool Sended { get; set; }
}
