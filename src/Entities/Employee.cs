namespace Entities
{
    /// <summary>
    /// A colleague of the organisation: the Tag of each colleague node.
    /// </summary>
    public class Employee
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
