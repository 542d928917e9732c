// Stand-in for the NativeShare plug-in (the phone's share sheet): Share prints what would be shared.
using System;

public class NativeShare
{
    private string subject = "", text = "", title = "";

    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public NativeShare SetTitle(string title) { this.title = title; return this; }

    public void Share() => Console.WriteLine("NativeShare.Share: title=\"" + title + "\" subject=\"" + subject + "\" text=\"" + text + "\"");
}
