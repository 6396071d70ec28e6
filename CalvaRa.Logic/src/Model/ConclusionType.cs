/*
 * Result of a ticket or operation. Unknown covers any text other than Accepted or Rejected.
 */
namespace CalvaRa.Logic.Model
{
    public enum ConclusionType
    {
        Accepted,
        Rejected,
        Unknown
    }
}
