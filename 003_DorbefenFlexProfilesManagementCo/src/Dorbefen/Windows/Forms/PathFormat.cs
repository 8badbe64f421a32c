/*
 * Lists path formats: Unspecified, which is the default zero value, then Windows and X500
 * variants, and finally single parts such as Leaf.
 */
namespace Dorbefen.Windows.Forms
{
   public enum PathFormat
   {
      Unspecified,
      Windows,
      WindowsServerless,
      WindowsDistinguishedName,
      WindowsParent,
      X500,
      X500Serverless,
      X500DistinguishedName,
      X500Parent,
      ServerName,
      Provider,
      Leaf
   }
}
