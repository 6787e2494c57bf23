namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Object level of a request ("level" in the query).
    /// </summary>
    public enum ObjectType
    {
        Device
    }
}
