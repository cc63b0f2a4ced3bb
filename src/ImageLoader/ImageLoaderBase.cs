using System;
using System.Drawing;
using System.IO;
using System.Net;
using Aras.Client.Controls;

namespace Aras.Client.Controls.ImageLoader
{
  abstract class ImageLoaderBase
  {
    private Toolbar toolbar;

    internal ImageLoaderBase(Toolbar toolbar, string imageUrl)
    {
      this.toolbar = toolbar;
    }

    /// <summary>
    /// The toolbar keeps every loader, so ShowLabels can assign the images again in the new mode.
    /// </summary>
    internal void LoadImages()
    {
      this.toolbar.imageLoaders.Add(this);
      AssignImages();
    }

    /// <summary>
    /// Resolves <paramref name="url"/> against the toolbar's image base, a folder path or a URL.
    /// An empty url, or one from which no image loads, gives null.
    /// </summary>
    protected Image GetImage(string url)
    {
      if (string.IsNullOrEmpty(url))
      {
        return null;
      }
      try
      {
        string imageBase = this.toolbar.imageBase;
        Uri baseUri;
        if (!Uri.TryCreate(imageBase, UriKind.Absolute, out baseUri))
        {
          // A relative or empty folder path is taken from the current directory.
          baseUri = new Uri(Path.GetFullPath(imageBase.Length > 0 ? imageBase : "."));
        }
        // The base names a folder, so a relative url is resolved inside it, not beside it.
        if (!baseUri.AbsoluteUri.EndsWith("/"))
        {
          baseUri = new Uri(baseUri.AbsoluteUri + "/");
        }
        using (WebClient client = new WebClient())
        {
          // The stream stays open: GDI+ reads from it for as long as the image lives.
          return Image.FromStream(new MemoryStream(client.DownloadData(new Uri(baseUri, url))));
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    public abstract void AssignImages();
  }
}
