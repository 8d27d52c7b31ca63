// Stand-in for NativeGallery: only the members this game calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The phone's gallery is a folder the host sets (Folder). Saving writes the texture's PNG
/// there; picking hands back the path the host chose (PickedImagePath, null = the player
/// cancelled). Permission answers Granted unless the host sets another.
/// </summary>
public static class NativeGallery
{
    public enum Permission
    {
        Denied = 0,
        Granted = 1,
        ShouldAsk = 2
    }

    // === Host side ===

    /// <summary>The gallery folder; albums are its sub-folders.</summary>
    public static string Folder = Path.Combine(Path.GetTempPath(), "NativeGallery");

    /// <summary>The image the player picks next; null when the pick is cancelled.</summary>
    public static string PickedImagePath;

    /// <summary>What the gallery answers to a save or a pick.</summary>
    public static Permission GalleryPermission = Permission.Granted;

    /// <summary>The full paths of the images saved, in order.</summary>
    public static readonly List<string> SavedImages = new List<string>();

    public static void Reset()
    {
        Folder = Path.Combine(Path.GetTempPath(), "NativeGallery");
        PickedImagePath = null;
        GalleryPermission = Permission.Granted;
        SavedImages.Clear();
    }

    // === Game side ===

    /// <summary>Saves into Folder/album/filename; "{0}" in the filename is replaced by a number
    /// that keeps it unused.</summary>
    public static Permission SaveImageToGallery(Texture2D image, string album, string filenameFormatted, Action<string> callback = null)
    {
        if (GalleryPermission != Permission.Granted)
            return GalleryPermission;

        string dir = Path.Combine(Folder, album);
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, string.Format(filenameFormatted, 1));
        for (int i = 2; filenameFormatted.Contains("{0}") && File.Exists(path); i++)
            path = Path.Combine(dir, string.Format(filenameFormatted, i));
        File.WriteAllBytes(path, image.EncodeToPNG() ?? new byte[0]);
        SavedImages.Add(path);
        if (callback != null)
            callback(null);
        return Permission.Granted;
    }

    public static Permission GetImageFromGallery(Action<string> callback, string title = "", string mime = "image/*")
    {
        if (GalleryPermission != Permission.Granted)
            return GalleryPermission;
        if (callback != null)
            callback(PickedImagePath);
        return Permission.Granted;
    }

    /// <summary>Null when there is no file at path. Nothing is decoded: the texture has the
    /// size a PNG header gives (1x1 for other files).</summary>
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath))
            return null;

        int width = 1, height = 1;
        byte[] head = new byte[24];
        using (FileStream stream = File.OpenRead(imagePath))
        {
            if (stream.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
            {
                width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
                height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
            }
        }
        return new Texture2D(width, height, TextureFormat.RGB24, generateMipmaps);
    }
}
