/*
 * Carries one integer Id, the payload that the MSMQ checks send and compare.
 */
namespace CacheCluster
{
  public struct MessageNode
  {
    public int Id { get; set; }
  }
}
