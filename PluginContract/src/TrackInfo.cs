/*
 * Value type describing a track; IsValid reports whether any text is present.
 */
using System.Drawing;

namespace PluginContract
{
  public struct TrackInfo
  {
    public string Artist { get; set; }
    public string Track  { get; set; }
    public string Album  { get; set; }
    public Bitmap AlbumImage { get; set; }

    /// <summary>
    /// AlbumImage is ignored, so a track with only Album set still counts as valid.
    /// </summary>
    public bool IsValid()
    {
      return (this.Artist != null && this.Artist !="") ||
             (this.Track !=null && this.Track != "") ||
             (this.Album != null && this.Album !="");
    }
  }
}
