/*
 * Turns a sprite-sheet JSON string into a DataObject in one static call, with no state kept
 * between calls. Each element of the "frames" array becomes a FrameObject holding its frame
 * rectangle, rotated and trimmed flags, trimmed and original sizes and pivot, added in array
 * order. The "meta" object then supplies the image name, format and sheet size.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class TexturePackerParserAdaptor: MonoBehaviour {
    public static TexturePackerSprite.DataObject Parse(string jsondatastring)
    {
        // parse json data and get all contents
        JsonData jsonData = JsonMapper.ToObject(jsondatastring);
        TexturePackerSprite.DataObject retValue = new TexturePackerSprite.DataObject();
        retValue.framesList = new List<TexturePackerSprite.FrameObject>();
        
        retValue.meta = new TexturePackerSprite.Meta();
                
        // Frames are appended in JSON order, so framesList index i is the frame that playback
        // renders as frame i.
        for(int i=0;i<jsonData["frames"].Count;i++)
        {
            JsonData eachFrame = jsonData["frames"][i];
            JsonData frame = eachFrame["frame"];
            JsonData spriteSourceSize = eachFrame["spriteSourceSize"];
            JsonData sourceSize = eachFrame["sourceSize"];
            JsonData pivot = eachFrame["pivot"];

            TexturePackerSprite.FrameObject newFrame = new TexturePackerSprite.FrameObject();
            newFrame.frame = new TexturePackerSprite.FrameObject.Frame();
            // The int casts need whole-number JSON values; a value stored as a double, such as
            // 12.0, will not cast to int.
            newFrame.frame.x = (int)frame["x"];
            newFrame.frame.y = (int)frame["y"];
            newFrame.frame.w = (int)frame["w"];
            newFrame.frame.h = (int)frame["h"];

            newFrame.rotated 	= (bool)eachFrame["rotated"];
            newFrame.trimmed = (bool)eachFrame["trimmed"];
            newFrame.spriteSourceSize = new TexturePackerSprite.FrameObject.SpriteSourceSize();
            newFrame.spriteSourceSize.x = (int)spriteSourceSize["x"];
            newFrame.spriteSourceSize.y = (int)spriteSourceSize["y"];
            newFrame.spriteSourceSize.w = (int)spriteSourceSize["w"];
            newFrame.spriteSourceSize.h = (int)spriteSourceSize["h"];

            newFrame.sourceSize = new TexturePackerSprite.FrameObject.SourceSize();
            newFrame.sourceSize.w = (int)sourceSize["w"];
            newFrame.sourceSize.h = (int)sourceSize["h"];

            newFrame.pivot = Vector2.zero;
            // Pivot values such as 0 or 1 may be read as integers, so both kinds are read.
            newFrame.pivot.x = pivot["x"].IsInt ? (int)pivot["x"] : (float)(double)pivot["x"];
            newFrame.pivot.y = pivot["y"].IsInt ? (int)pivot["y"] : (float)(double)pivot["y"];
            
            retValue.framesList.Add(newFrame);
        }    
        
        JsonData meta = jsonData["meta"];
        TexturePackerSprite.Meta newMeta = new TexturePackerSprite.Meta();
        newMeta.image = (string)meta["image"];
        newMeta.format = (string)meta["format"];
        
        newMeta.size = new TexturePackerSprite.Meta.Size()
        {
            w = (int)meta["size"]["w"],
            h = (int)meta["size"]["h"]
        };
        // Scale is always set to 1 here, whatever the JSON holds.
        newMeta.scale = 1f;
        retValue.meta = newMeta;

        return retValue;
    }
}
