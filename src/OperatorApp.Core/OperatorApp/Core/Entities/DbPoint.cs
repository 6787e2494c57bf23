/*
 * A point within a task, with lists for ordinary and for replacement meters; DbTask fills one list
 * or the other depending on the task type.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using System.Collections.Generic;

public class DbPoint
{
	public int Id { get; set; }

	public int ObjectId { get; set; }

	public string Name { get; set; }

	public string Address { get; set; }

	public bool isMeterCommunication { get; set; }

	public IList<DbMeter> Meters { get; set; }

	public IList<DbMeterReplace> MetersReplace { get; set; }

	public DbTask Task { get; set; }

	public DbPoint()
	{ }

	/// <summary>
	/// Only ObjectId, Name and the communication flag come from the DTO; Id, Address and both meter
	/// lists are left unset.
	/// </summary>
	public DbPoint(TreePointReplaceDto pointDto)
	{
		ObjectId = pointDto.Id;
		Name = pointDto.Name;
		isMeterCommunication = pointDto.IsMeterCommunication;
	}
}
