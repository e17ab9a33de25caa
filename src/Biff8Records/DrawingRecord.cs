/*
 * Writes drawing data as records with code 2150, each starting with a 14-byte header whose byte 12
 * marks the kind of payload. SetWorksheet must run before WriteDrawingRecords, and SetShapes
 * before WriteShapeRecord, because each writer reads the object that its setter builds.
 */
using System;
using System.Collections;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.Drawing.Placement;
using BiffStreams;

namespace Biff8Records
{
    internal class DrawingRecord: RecordBase
    {
        private short headerSize;

        private WorksheetDrawingData worksheetDrawing;

        private ShapeDataBlock shapeBlock;

        public DrawingRecord()
        {
            method_2(2150);
            headerSize = 14;
        }

        internal void SetWorksheet(WorksheetCollection worksheets, DrawingData drawingData)
        {
            worksheetDrawing = new WorksheetDrawingData(worksheets, headerSize);
            worksheetDrawing.method_5(drawingData);
        }

        internal void WriteDrawingRecords(RecordWriter writer)
        {
            // The first record's payload size is the first entry of arrayList_1 when that list
            // exists, otherwise the whole data length; e.g. arrayList_1 of [8000, 3000] gives a
            // first record length of 8014.
            int num = (worksheetDrawing.arrayList_1 == null) ? worksheetDrawing.Length : (int)worksheetDrawing.arrayList_1[0];
            writer.method_7(method_1());
            writer.method_7((short)(num + (int)headerSize));
            byte[] array = new byte[headerSize];
            // Bytes 0–1 hold 102 + 8*256 = 2150 in little-endian order, the same value passed to
            // method_2 in the constructor.
            array[0] = 102;
            array[1] = 8;
            array[12] = 2;
            writer.method_3(array);
            writer.method_1(worksheetDrawing.Data, num);
            ArrayList arrayList = worksheetDrawing.method_4();
            if (arrayList == null)
            {
                return;
            }
            // Further chunks reuse the header with byte 12 set to 6; chunk i takes its size from
            // arrayList_1[i + 1], or from the chunk's own length once past the end of that list.
            array[12] = 6;
            for (int i = 0; i < arrayList.Count; i++)
            {
                byte[] array2 = (byte[])arrayList[i];
                if (i + 1 < worksheetDrawing.arrayList_1.Count)
                {
                    num = (int)worksheetDrawing.arrayList_1[i + 1];
                }
                else
                {
                    num = array2.Length;
                }
                writer.method_7(method_1());
                writer.method_7((short)(num + (int)headerSize));
                writer.method_3(array);
                writer.method_3(array2);
            }
        }

        internal void SetShapes(ShapeCollection shapes)
        {
            shapeBlock = new ShapeDataBlock(null);
            shapeBlock.method_6(shapes);
        }

        internal void WriteShapeRecord(RecordWriter writer)
        {
            writer.method_7(method_1());
            writer.method_7((short)(shapeBlock.int_0 + (int)headerSize));
            byte[] array = new byte[headerSize];
            array[0] = 102;
            array[1] = 8;
            array[12] = 1;
            writer.method_3(array);
            writer.method_3(shapeBlock.Data);
        }
    }
}
