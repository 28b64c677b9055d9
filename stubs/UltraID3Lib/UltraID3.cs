// Stand-in for UltraID3Lib, which no package registry serves. It keeps only the members that
// PandoraCapture calls and hands the reading and writing of ID3v2 tags and the mp3 duration on to
// TagLibSharp. Tags are written as ID3v2.3 and text as UTF-16.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using TagLib;
using TagLib.Id3v2;

namespace HundredMilesSoftware.UltraID3Lib
{
    public enum TextEncodingTypes
    {
        Unicode
    }

    public enum PictureTypes
    {
        CoverFront
    }

    public class UltraID3
    {
        TagLib.File file;

        public ID3v2Tag ID3v2Tag { get; } = new ID3v2Tag();

        public TimeSpan Duration
        {
            get { return file.Properties.Duration; }
        }

        public string Album
        {
            set { SetText("TALB", value); }
        }

        public string Artist
        {
            set { SetText("TPE1", value); }
        }

        public string Title
        {
            set { SetText("TIT2", value); }
        }

        /// <summary>
        /// Opens the file and loads its ID3v2 frames in their order.
        /// </summary>
        public void Read(string path)
        {
            file = TagLib.File.Create(path);
            ID3v2Tag.Frames.Clear();
            ID3v2Tag.Frames.AddRange(FileTag.GetFrames().Select(ID3v2Frame.Load));
        }

        /// <summary>
        /// Replaces the file's ID3v2 frames with the list, in list order.
        /// </summary>
        public void Write()
        {
            var tag = FileTag;
            tag.Clear();
            foreach (var frame in ID3v2Tag.Frames)
            {
                tag.AddFrame(frame.Render());
            }
            tag.Version = 3;
            file.Save();
        }

        TagLib.Id3v2.Tag FileTag
        {
            get { return (TagLib.Id3v2.Tag)file.GetTag(TagTypes.Id3v2, true); }
        }

        void SetText(string id, string value)
        {
            var frame = ID3v2Tag.Frames.OfType<ID3v23TextFrame>().FirstOrDefault(f => f.Frame.FrameId == id);
            if (frame == null)
            {
                frame = (ID3v23TextFrame)ID3v2Frame.Load(new TextInformationFrame(id, StringType.UTF16));
                ID3v2Tag.Frames.Add(frame);
            }
            frame.Text = value;
        }
    }

    public class ID3v2Tag
    {
        public List<ID3v2Frame> Frames { get; } = new List<ID3v2Frame>();
    }

    /// <summary>
    /// One frame, held as TagLibSharp's frame. A frame with no class of its own is kept as it was
    /// read.
    /// </summary>
    public class ID3v2Frame
    {
        internal readonly Frame Frame;

        internal ID3v2Frame(Frame frame)
        {
            Frame = frame;
        }

        internal virtual Frame Render()
        {
            return Frame;
        }

        internal static ID3v2Frame Load(Frame frame)
        {
            switch (frame.FrameId.ToString())
            {
                case "TIT2": return new ID3v23TitleFrame(frame);
                case "TALB": return new ID3v23AlbumFrame(frame);
                case "TPE1": return new ID3v23ArtistFrame(frame);
                case "TCON": return new ID3v23GenreFrame(frame);
                case "TRSN": return new ID3v23InternetRadioStationNameFrame(frame);
                case "TRSO": return new ID3v23InternetRadioStationOwnerFrame(frame);
                case "TCOM": return new ID3v23ComposersFrame(frame);
                case "WORS": return new ID3v23OfficialInternetRadioStationWebAddressFrame(frame);
                case "COMM": return new ID3v23CommentsFrame(frame);
                case "APIC": return new ID3v23PictureFrame(frame);
                default: return new ID3v2Frame(frame);
            }
        }
    }

    public abstract class ID3v23TextFrame : ID3v2Frame
    {
        internal ID3v23TextFrame(string id) : base(new TextInformationFrame(id, StringType.UTF16))
        {
        }

        internal ID3v23TextFrame(Frame frame) : base(frame)
        {
        }

        internal string Text
        {
            get { return string.Join("/", ((TextInformationFrame)Frame).Text); }
            set { ((TextInformationFrame)Frame).Text = new[] { value }; }
        }
    }

    public class ID3v23TitleFrame : ID3v23TextFrame
    {
        public ID3v23TitleFrame(TextEncodingTypes encoding) : base("TIT2") { }
        internal ID3v23TitleFrame(Frame frame) : base(frame) { }
        public string Title { get { return Text; } set { Text = value; } }
    }

    public class ID3v23AlbumFrame : ID3v23TextFrame
    {
        public ID3v23AlbumFrame(TextEncodingTypes encoding) : base("TALB") { }
        internal ID3v23AlbumFrame(Frame frame) : base(frame) { }
        public string Album { get { return Text; } set { Text = value; } }
    }

    public class ID3v23ArtistFrame : ID3v23TextFrame
    {
        public ID3v23ArtistFrame(TextEncodingTypes encoding) : base("TPE1") { }
        internal ID3v23ArtistFrame(Frame frame) : base(frame) { }
        public string Artist { get { return Text; } set { Text = value; } }
    }

    public class ID3v23GenreFrame : ID3v23TextFrame
    {
        public ID3v23GenreFrame(TextEncodingTypes encoding) : base("TCON") { }
        public ID3v23GenreFrame(string genre) : base("TCON") { Text = genre; }
        internal ID3v23GenreFrame(Frame frame) : base(frame) { }
        public string Genre { get { return Text; } set { Text = value; } }
    }

    public class ID3v23InternetRadioStationNameFrame : ID3v23TextFrame
    {
        public ID3v23InternetRadioStationNameFrame(TextEncodingTypes encoding) : base("TRSN") { }
        internal ID3v23InternetRadioStationNameFrame(Frame frame) : base(frame) { }
        public string InternetRadioStationName { get { return Text; } set { Text = value; } }
    }

    public class ID3v23InternetRadioStationOwnerFrame : ID3v23TextFrame
    {
        public ID3v23InternetRadioStationOwnerFrame(string owner) : base("TRSO") { Text = owner; }
        internal ID3v23InternetRadioStationOwnerFrame(Frame frame) : base(frame) { }
    }

    /// <summary>
    /// The names in Composers are written as the frame's values when the tag is written.
    /// </summary>
    public class ID3v23ComposersFrame : ID3v23TextFrame
    {
        public ID3v23ComposersFrame() : base("TCOM") { }
        internal ID3v23ComposersFrame(Frame frame) : base(frame)
        {
            Composers.AddRange(((TextInformationFrame)frame).Text);
        }

        public List<string> Composers { get; } = new List<string>();

        internal override Frame Render()
        {
            ((TextInformationFrame)Frame).Text = Composers.ToArray();
            return Frame;
        }
    }

    public class ID3v23OfficialInternetRadioStationWebAddressFrame : ID3v2Frame
    {
        public ID3v23OfficialInternetRadioStationWebAddressFrame(string url) : base(new UrlLinkFrame("WORS"))
        {
            ((UrlLinkFrame)Frame).Text = new[] { url };
        }

        internal ID3v23OfficialInternetRadioStationWebAddressFrame(Frame frame) : base(frame) { }
    }

    public class ID3v23CommentsFrame : ID3v2Frame
    {
        public ID3v23CommentsFrame(TextEncodingTypes encoding) : base(new CommentsFrame(string.Empty, "eng", StringType.UTF16)) { }

        public ID3v23CommentsFrame(string comments, string description) : this(TextEncodingTypes.Unicode)
        {
            Comments = comments;
            Description = description;
        }

        internal ID3v23CommentsFrame(Frame frame) : base(frame) { }

        public string Comments
        {
            get { return ((CommentsFrame)Frame).Text; }
            set { ((CommentsFrame)Frame).Text = value; }
        }

        public string Description
        {
            get { return ((CommentsFrame)Frame).Description; }
            set { ((CommentsFrame)Frame).Description = value; }
        }
    }

    /// <summary>
    /// The image is stored in its own format, and MIMEType starts as that format's type.
    /// </summary>
    public class ID3v23PictureFrame : ID3v2Frame
    {
        public ID3v23PictureFrame(Bitmap image, PictureTypes type, string description, TextEncodingTypes encoding)
            : base(new AttachmentFrame { Type = PictureType.FrontCover, Description = description, TextEncoding = StringType.UTF16 })
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, image.RawFormat);
                ((AttachmentFrame)Frame).Data = stream.ToArray();
            }
            MIMEType = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == image.RawFormat.Guid).MimeType;
        }

        internal ID3v23PictureFrame(Frame frame) : base(frame) { }

        public string MIMEType
        {
            get { return ((AttachmentFrame)Frame).MimeType; }
            set { ((AttachmentFrame)Frame).MimeType = value; }
        }
    }
}
