using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite sheet made with TexturePacker: metadata is the sheet's JSON export (frames in array
/// form, and meta with the sheet's size), read by TexturePackerParserAdaptor the first time the
/// frames are needed. RenderFrame shows one frame: it sets the part of the sheet shown (frameUV,
/// in 0..1 of the sheet, from the bottom left as textures count).
/// </summary>
public class TexturePackerSprite : MonoBehaviour
{
	public TextAsset metadata;

	private DataObject _dataObject;

	/// <summary>Index of the frame shown; -1 before any.</summary>
	protected int shownFrame = -1;

	/// <summary>The part of the sheet that the shown frame covers.</summary>
	protected Rect frameUV = new Rect(0f, 0f, 1f, 1f);

	/// <summary>The parsed sheet; null when there is no metadata.</summary>
	protected DataObject dataObject
	{
		get
		{
			if (_dataObject == null && metadata != null && !string.IsNullOrEmpty(metadata.text))
			{
				_dataObject = TexturePackerParserAdaptor.Parse(metadata.text);
			}
			return _dataObject;
		}
	}

	protected virtual void Start()
	{
		Init();
	}

	/// <summary>Reads the sheet and shows its first frame.</summary>
	protected void Init()
	{
		if (dataObject == null)
		{
			Log.Warning(this, "TexturePackerSprite: no sprite sheet metadata on {0}", gameObject.name);
			return;
		}
		RenderFrame(0);
	}

	protected void RenderFrame(int index)
	{
		DataObject data = dataObject;
		if (data == null || index < 0 || index >= data.frameCount)
		{
			return;
		}

		FrameObject.Frame frame = data.framesList[index].frame;
		float sheetW = data.meta != null && data.meta.size != null ? data.meta.size.w : 0f;
		float sheetH = data.meta != null && data.meta.size != null ? data.meta.size.h : 0f;
		if (frame == null || sheetW <= 0f || sheetH <= 0f)
		{
			return;
		}

		// TexturePacker counts y from the top of the sheet; textures count it from the bottom. A
		// rotated frame is stored turned by 90 degrees, so its width and height swap on the sheet.
		bool rotated = data.framesList[index].rotated;
		float w = rotated ? frame.h : frame.w;
		float h = rotated ? frame.w : frame.h;
		frameUV = new Rect(frame.x / sheetW, 1f - (frame.y + h) / sheetH, w / sheetW, h / sheetH);
		shownFrame = index;
	}

	/// <summary>A parsed sprite sheet.</summary>
	public class DataObject
	{
		public List<FrameObject> framesList;
		public Meta meta;

		public int frameCount
		{
			get { return framesList != null ? framesList.Count : 0; }
		}
	}

	/// <summary>One frame: where it is on the sheet, and how it was trimmed from its source.</summary>
	public class FrameObject
	{
		public Frame frame;
		public bool rotated;
		public bool trimmed;
		public SpriteSourceSize spriteSourceSize;
		public SourceSize sourceSize;
		public Vector2 pivot;

		public class Frame
		{
			public int x;
			public int y;
			public int w;
			public int h;
		}

		public class SpriteSourceSize
		{
			public int x;
			public int y;
			public int w;
			public int h;
		}

		public class SourceSize
		{
			public int w;
			public int h;
		}
	}

	/// <summary>The sheet: its image file, pixel format, size and scale.</summary>
	public class Meta
	{
		public string image;
		public string format;
		public Size size;
		public float scale;

		public class Size
		{
			public int w;
			public int h;
		}
	}
}
