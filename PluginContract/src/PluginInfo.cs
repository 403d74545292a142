/*
 * Plain mutable metadata a plugin reports through GetInfo; Type holds a WPF BitmapSource image.
 */
using System;
using System.Windows.Media.Imaging;

namespace PluginContract
{
  public class PluginInfo
  {
    public string Name { get; set; }
    public string Version { get; set; }
    public Guid Id { get; set; }
    public BitmapSource Type { get; set; }
  }
}
