/*
 * Converts gradient stops to and from a byte layout and builds stop collections from preset or raw
 * bytes. The layout is a 6-byte header, with the stop count at offsets 0 and 2 and the entry size
 * 8 at offset 4. One 8-byte entry per stop follows, holding red, green and blue, a spare byte,
 * then the position divided by 100 as a 16-bit fraction and a 16-bit whole part. SerializeStops
 * writes that layout. DeserializeStops and CreateStopsFromBytes read it back, the latter into a
 * new collection with optional mirroring.
 */
namespace GradientSerialization
{
    using Aspose.Cells;
    using Aspose.Cells.Drawing;
    using System;
    using System.Drawing;

    internal class GradientStopSerializer
    {
        internal static byte[] SerializeStops(GradientStopCollection stops)
        {
            // The workbook is needed to resolve each stop's color to concrete RGB values.
            Workbook workbook = stops.GradientFill.workbook;
            // Bytes that are never written, such as offset 5 and the fourth byte of each entry,
            // stay zero from the array allocation.
            byte[] dest = new byte[(stops.Count * 8) + 6];
            // The count is cast to ushort, so more than 65535 stops would wrap.
            Array.Copy(BitConverter.GetBytes((ushort) stops.Count), 0, dest, 0, 2);
            Array.Copy(BitConverter.GetBytes((ushort) stops.Count), 0, dest, 2, 2);
            dest[4] = 8;
            int destinationIndex = 6;
            for (int i = 0; i < stops.Count; i++)
            {
                GradientStop stop = stops[i];
                Color color = stop.internalColor.ToDrawingColor(workbook);
                dest[destinationIndex] = color.R;
                dest[destinationIndex + 1] = color.G;
                dest[destinationIndex + 2] = color.B;
                // Example: position 37.5 gives 0.375, so the whole part is 0 and the fraction is
                // 0.375 × 65536 = 24576. Position 100 gives whole part 1 and fraction 0.
                int wholePart = (int) (stop.Position / 100.0);
                Array.Copy(BitConverter.GetBytes((ushort) (((stop.Position / 100.0) - wholePart) * 65536.0)), 0, dest, destinationIndex + 4, 2);
                Array.Copy(BitConverter.GetBytes((ushort) wholePart), 0, dest, destinationIndex + 6, 2);
                destinationIndex += 8;
            }
            return dest;
        }

        /// <summary>
        /// Appends the decoded stops to the given collection without clearing it, and returns that
        /// same collection.
        /// </summary>
        internal static GradientStopCollection DeserializeStops(GradientStopCollection stops, byte[] data, bool reverse)
        {
            int num = BitConverter.ToUInt16(data, 0);
            int num2 = BitConverter.ToUInt16(data, 4);
            // Returns null only when the entry size is not 8 and count times size also differs
            // from the length after the header.
            if ((num2 != 8) && ((num * num2) != (data.Length - 6)))
            {
                return null;
            }
            int index = 6;
            for (int i = 0; i < num; i++)
            {
                GradientStop item = new GradientStop(stops);
                // Packs the three color bytes into one integer; for example, 0x12, 0x34 and 0x56
                // become 0x123456.
                item.internalColor.SetColor(ColorType.RGB, (((data[index] << 0x10) + (data[index + 1] << 8)) + data[index + 2]));
                index += 4;
                // Reads the fraction at entry offset 4 and the low byte of the whole part at
                // offset 6; fraction 24576 with whole part 0 gives 37.5.
                item.Position = ((((float) BitConverter.ToUInt16(data, index)) / 65536f) + data[index + 2]) * 100f;
                index += 4;
                // Reversing flips each position around 100 and prepends the stop, so the stops
                // also come out in reverse order.
                if (reverse)
                {
                    item.Position = 100.0 - item.Position;
                    stops.Insert(0, item);
                }
                else
                {
                    stops.Add(item);
                }
            }
            return stops;
        }

        internal static GradientStopCollection CreatePresetStops(GradientFill gradientFill, GradientPresetType presetType, bool reverse, bool mirror)
        {
            byte[] data = MsoFillFormatHelper.GetPresetStops(presetType);
            return CreateStopsFromBytes(gradientFill, data, reverse, mirror);
        }

        internal static GradientStopCollection CreateStopsFromBytes(GradientFill gradientFill, byte[] data, bool reverse, bool mirror)
        {
            int num = BitConverter.ToUInt16(data, 0);
            int num2 = BitConverter.ToUInt16(data, 4);
            if ((num2 != 8) && ((num * num2) != (data.Length - 6)))
            {
                return null;
            }
            int index = 6;
            // A new collection is created on every call, so callers never share stop objects
            // between calls.
            GradientStopCollection gradientStopCollection = new GradientStopCollection(gradientFill);
            for (int i = 0; i < num; i++)
            {
                GradientStop item = new GradientStop(gradientStopCollection);
                item.internalColor.SetColor(ColorType.RGB, (((data[index] << 0x10) + (data[index + 1] << 8)) + data[index + 2]));
                index += 4;
                item.Position = ((((float) BitConverter.ToUInt16(data, index)) / 65536f) + data[index + 2]) * 100f;
                index += 4;
                if (reverse)
                {
                    item.Position = 100.0 - item.Position;
                    gradientStopCollection.Insert(0, item);
                }
                else
                {
                    gradientStopCollection.Add(item);
                }
            }
            // Mirroring halves the stops into 0–50 and adds reflected copies in 50–100. Example:
            // 0, 40, 100 become 0, 20, 50, and copies 100 then 80 are inserted at index 3, giving
            // 0, 20, 50, 80, 100.
            if (mirror)
            {
                for (int j = 0; j < num; j++)
                {
                    GradientStop stop = gradientStopCollection[j];
                    stop.Position /= 2.0;
                    // A stop that lands exactly on 50 is its own reflection, so no copy is added.
                    if ((100.0 - stop.Position) != stop.Position)
                    {
                        GradientStop mirrored = new GradientStop(gradientStopCollection) {
                            Position = 100.0 - stop.Position
                        };
                        mirrored.internalColor.CopyFrom(stop.internalColor);
                        // Inserting at index num keeps the first num entries as the originals the
                        // loop visits. It also places later copies before earlier ones, which
                        // yields ascending positions.
                        gradientStopCollection.Insert(num, mirrored);
                    }
                }
            }
            return gradientStopCollection;
        }

        /// <summary>
        /// Texture types that are not listed yield null.
        /// </summary>
        internal static byte[] GetTextureBytes(TextureType textureType) => 
            textureType switch
            {
                TextureType.BlueTissuePaper => MsoFillFormatHelper.GetBlueTissuePaperTexture(),
                TextureType.Bouquet => MsoFillFormatHelper.GetBouquetTexture(),
                TextureType.BrownMarble => MsoFillFormatHelper.GetBrownMarbleTexture(),
                TextureType.Canvas => MsoFillFormatHelper.GetCanvasTexture(),
                TextureType.Cork => MsoFillFormatHelper.GetCorkTexture(),
                TextureType.Denim => MsoFillFormatHelper.GetDenimTexture(),
                TextureType.FishFossil => MsoFillFormatHelper.GetFishFossilTexture(),
                TextureType.Granite => MsoFillFormatHelper.GetGraniteTexture(),
                TextureType.GreenMarble => MsoFillFormatHelper.GetGreenMarbleTexture(),
                TextureType.MediumWood => MsoFillFormatHelper.GetMediumWoodTexture(),
                TextureType.Newsprint => MsoFillFormatHelper.GetNewsprintTexture(),
                TextureType.Oak => MsoFillFormatHelper.GetOakTexture(),
                TextureType.PaperBag => MsoFillFormatHelper.GetPaperBagTexture(),
                TextureType.Papyrus => MsoFillFormatHelper.GetPapyrusTexture(),
                TextureType.Parchment => MsoFillFormatHelper.GetParchmentTexture(),
                TextureType.PinkTissuePaper => MsoFillFormatHelper.GetPinkTissuePaperTexture(),
                TextureType.PurpleMesh => MsoFillFormatHelper.GetPurpleMeshTexture(),
                TextureType.RecycledPaper => MsoFillFormatHelper.GetRecycledPaperTexture(),
                TextureType.Sand => MsoFillFormatHelper.GetSandTexture(),
                TextureType.Stationery => MsoFillFormatHelper.GetStationeryTexture(),
                TextureType.Walnut => MsoFillFormatHelper.GetWalnutTexture(),
                TextureType.WaterDroplets => MsoFillFormatHelper.GetWaterDropletsTexture(),
                TextureType.WhiteMarble => MsoFillFormatHelper.GetWhiteMarbleTexture(),
                TextureType.WovenMat => MsoFillFormatHelper.GetWovenMatTexture(),
                _ => null,
            };
    }
}
