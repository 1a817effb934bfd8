namespace Entities
{
    /// <summary>
    /// The user's organisation; Code keys the locally saved group list.
    /// </summary>
    public class Organization
    {
        public string Code { get; set; }
    }
}
