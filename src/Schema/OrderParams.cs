/*
 * Names one sort property and its direction; the one-argument constructor sets Ascending to true,
 * and the two-argument one takes it from the caller.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class OrderParams
    {
        public OrderParams(string property)
        {
            Property = property;
            Ascending = true;
        }
        public OrderParams(string property, bool ascending)
        {
            Property = property;
            Ascending = ascending;
        }
        public bool Ascending { get; set; }
        public string Property { get; set; }
    }
}
