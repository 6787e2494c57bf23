/*
 * Ties a stored photo path and comment to a meter by MeterId, with a flag for whether it has been
 * sent.
 */
namespace OperatorApp.Core.Entities;


public class DbMeterPhoto
{
    public int DbMeterPhotoId { get; set; }

    public int MeterId { get; set; }

    public string MeterPhotoPath { get; set; }

    public string Comment { get; set; }

    public bool Sended { get; set; }
}
