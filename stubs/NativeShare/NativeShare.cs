// Stand-in for NativeShare (the native share sheet plugin): keeps what is to be shared and logs it; no share sheet opens.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private string _title;
    private string _text;
    private readonly List<string> _files = new List<string>();

    public NativeShare SetTitle(string title) { _title = title; return this; }
    public NativeShare SetText(string text) { _text = text; return this; }
    public NativeShare AddFile(string filePath) { _files.Add(filePath); return this; }
    public void Share() => Debug.Log("NativeShare: " + _title + " | " + _text + " | " + string.Join(", ", _files));
}
