/*
 * Works out which file format a stream or file holds, and maps between the library's format
 * enumerations, extensions and save-option objects. Detection reads the first eight bytes and then
 * takes one of four paths. It parses a compound file and inspects its named streams and storages,
 * opens a zip package and reads its content-types part, asks a markup check, or falls back to the
 * file extension. After the signature read the stream position is put back, and the compound path
 * also seeks back to the start position when done. The remaining static methods are table lookups
 * or option constructors, and only the TIFF case of CreateSaveOptionsForFormat changes the
 * caller's options.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;
using App.Records;
using Markup;
using CompoundFiles;
using BiffStreams;

namespace Aspose.Cells
{
	/// <summary>
	/// FileFormatUtil类, 文件格式工具类, 用于检查文件格式.
	/// </summary>
	[ComVisible(true)]
	public class FileFormatUtil
	{
		/// <summary>
		/// 检测指定流的文件格式.
		/// </summary>
		/// <param name="stream">指定流.</param>
		/// <returns>文件格式.</returns>
		public static FileFormatInfo DetectFileFormat(Stream stream)
		{
			// Passing a null path turns off the extension fallback in DetectFormatCore, so an
			// unrecognised text stream stays Unknown here. A null storage makes the compound
			// branch parse the stream itself.
			return FileFormatUtil.DetectFormatCore(null, stream, null);
		}

		/// <summary>
		/// 检测指定路径文件的文件格式.
		/// </summary>
		/// <param name="filePath">文件路径.</param>
		/// <returns>文件格式.</returns>
		public static FileFormatInfo DetectFileFormat(string filePath)
		{
			// FileShare.ReadWrite lets detection run while another process holds the file open for
			// writing. The using block closes the file once detection returns.
			using (FileStream input = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				// The path is passed so that a .csv or .txt extension can decide the format when
				// the content matches nothing.
				return FileFormatUtil.DetectFormatCore(filePath, input, null);
			}
		}

		/// <summary>
		/// 确定文件是否受RMS保护
		/// </summary>
		/// <param name="storage">复合文档存储</param>
		/// <returns>如果文件受RMS保护则返回true, 否则返回false.</returns>
		internal static bool IsProtectedByRMS(CompoundStorage storage)
		{
			// Two nested storages must both exist. If either is missing there is no
			// rights-management marker and the result is false.
			CompoundStorage result = storage.GetStorage("\u0006DataSpaces");
			bool result2;
			if (result == null)
			{
				result2 = false;
			}
			else
			{
				CompoundStorage entry = result.GetStorage("DataSpaceInfo");
				if (entry == null)
				{
					result2 = false;
				}
				else
				{
					// Any key in DataSpaceInfo whose upper-cased name contains DRM counts. For
					// example, a key named drmSpace becomes DRMSPACE and returns true, while an
					// empty key list gives false.
					foreach (string text in entry.GetKeyList())
					{
						if (text.ToUpper().IndexOf("DRM") != -1)
						{
							return true;
						}
					}
					result2 = false;
				}
			}
			return result2;
		}

		/// <summary>
		/// 检查指定的workbook数据是否被加密.
		/// </summary>
		/// <param name="reader">工作簿内容记录读取器.</param>
		/// <returns>如果找到FilePass记录则返回true, 否则返回false.</returns>
		internal static bool IsBiffStream(BiffStreamReader reader)
		{
			// Walks records from the reader's current position, each one a 16-bit id followed by a
			// 16-bit length; the one two-byte buffer is reused for every read.
			int current = 0;
			int length = 0;
			byte[] buffer = new byte[2];
			for (;;)
			{
				// Record id 47 ends the scan with true. Id 2057 is the only id whose body is
				// skipped so scanning can continue, and any other id returns false, so id 47 must
				// come before any record of another kind.
				current = reader.ReadUInt16(buffer);
				if (current == 47)
				{
					return true;
				}
				if (current != 2057)
				{
					return false;
				}
				// Example: id 2057 with length 16 skips 16 body bytes, and the loop then reads the
				// next id.
				length = reader.ReadUInt16(buffer);
				reader.Skip(length);
			}
		}

		/// <summary>
		/// Core detection shared by both public overloads and by internal callers that already hold
		/// a parsed compound storage. The stream may be null when a storage is given. The signature
		/// then keeps its initial value, which equals the compound constant tested below, so the
		/// compound branch runs on the supplied storage without touching any stream.
		/// </summary>
		internal static FileFormatInfo DetectFormatCore(string filePath, Stream stream, CompoundStorage storage)
		{
			FileFormatInfo fileFormatInfo = new FileFormatInfo();
			long startPosition = 0L;
			BinaryReader binaryReader = null;
			long signature = -2226271756974174256L;
			if (stream != null)
			{
				// Streams of eight bytes or fewer are reported as Unknown before anything is read,
				// and the stream position is left unchanged.
				if (stream.Length <= 8L)
				{
					fileFormatInfo.detectedFormat = FileFormatType.Unknown;
					return fileFormatInfo;
				}
				// The start position is kept so the compound branch can return the stream to where
				// the caller left it.
				startPosition = stream.Position;
				binaryReader = new BinaryReader(stream);
				signature = binaryReader.ReadInt64();
				// Rewinds over the eight signature bytes so later readers see the stream from its
				// original position.
				stream.Seek(-8L, SeekOrigin.Current);
			}
			// Takes the low 16 bits of the little-endian signature, which are the first two bytes.
			// For instance, bytes 09 00 give lowWord 9 and lead to the Excel2 branch.
			int lowWord = (int)(signature & 65535L);
			if (signature == -2226271756974174256L)
			{
				try
				{
					// A caller-supplied storage is used as it is, and only when none is given is
					// the stream parsed. Any parse failure is reported as a corrupted-file
					// CellsException.
					if (storage == null)
					{
						storage = new CompoundFileReader(stream).GetRootStorage();
					}
				}
				catch
				{
					throw new CellsException(ExceptionType.IO, "This file is corrupted.");
				}
				// The class id and the rights-management flag are recorded for every compound
				// file, whatever format the stream checks settle on.
				fileFormatInfo.formatGuid = storage.GetClassId();
				fileFormatInfo.rmsProtectedFlag = FileFormatUtil.IsProtectedByRMS(storage);
				// Streams and storages are checked in a fixed order and the first name present
				// wins. So a file holding both Workbook and WordDocument streams is reported as
				// Default.
				if (storage.GetStream("Workbook") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.Default;
					MemoryStream memoryStream = storage.GetStream("Workbook");
					// The encryption scan moves through the workbook stream, so it is rewound
					// afterwards for whoever reads it next.
					fileFormatInfo.encryptedFlag = FileFormatUtil.IsBiffStream(new BiffStreamReader(memoryStream));
					memoryStream.Seek(0L, SeekOrigin.Begin);
				}
				else if (storage.GetStream("WisoDocument") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.VSD;
				}
				else if (storage.GetStream("WordDocument") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.Doc;
				}
				else if (storage.GetStream("PowerPoint Document") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.Ppt;
				}
				else if (storage.GetStream("EncryptedPackage") != null)
				{
					// An EncryptedPackage stream is reported as Ooxml with the encrypted flag set,
					// without looking inside it.
					fileFormatInfo.detectedFormat = FileFormatType.Ooxml;
					fileFormatInfo.encryptedFlag = true;
				}
				else if (storage.GetStream("Book") != null)
				{
					MemoryStream memoryStream = storage.GetStream("Book");
					byte[] array = new byte[6];
					// Reads the first six bytes of the Book stream. Only this exact byte sequence
					// is treated as Default; anything else is reported as Excel95.
					memoryStream.Read(array, 0, array.Length);
					if (array[0] == 9 && array[1] == 8 && array[2] == 16 && array[3] == 0 && array[4] == 0 && array[5] == 6)
					{
						fileFormatInfo.detectedFormat = FileFormatType.Default;
						// Rewinds over the six bytes just read so the encryption scan starts at
						// the first record, and rewinds again afterwards for later readers.
						memoryStream.Seek(0L, SeekOrigin.Begin);
						fileFormatInfo.encryptedFlag = FileFormatUtil.IsBiffStream(new BiffStreamReader(memoryStream));
						memoryStream.Seek(0L, SeekOrigin.Begin);
					}
					else
					{
						fileFormatInfo.detectedFormat = FileFormatType.Excel95;
					}
				}
				else if (storage.GetStream("\u0001Ole10Native") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.Ole10Native;
				}
				else if (storage.GetStream("Equation Native") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.MSEquation;
				}
				else if (storage.GetStorage("MAPIMessage") != null)
				{
					fileFormatInfo.detectedFormat = FileFormatType.MapiMessage;
				}
				else if (storage.GetClassId().CompareTo(new Guid("00020D09-0000-0000-C000-000000000046")) == 0)
				{
					fileFormatInfo.detectedFormat = FileFormatType.MapiMessage;
				}
				// This loop runs after the whole chain, so any root key starting with __substg1.0
				// overrides whatever was found above, even Default.
				foreach (string text in storage.Keys)
				{
					if (text.StartsWith("__substg1.0"))
					{
						fileFormatInfo.detectedFormat = FileFormatType.MapiMessage;
						break;
					}
				}
				if (stream != null)
				{
					// Returns the caller's stream to where detection started. Nothing is sought
					// when a storage was passed without a stream.
					stream.Seek(startPosition, SeekOrigin.Begin);
				}
			}
			else if (lowWord == 1033)
			{
				// The remaining checks compare only the leading bytes of the signature, first its
				// low 16 bits and then its low 32 bits.
				fileFormatInfo.detectedFormat = FileFormatType.Excel4;
			}
			else if (lowWord == 521)
			{
				fileFormatInfo.detectedFormat = FileFormatType.Excel3;
			}
			else if (lowWord == 9)
			{
				fileFormatInfo.detectedFormat = FileFormatType.Excel2;
			}
			else if ((signature & 4294967295L) == 526345L)
			{
				fileFormatInfo.detectedFormat = FileFormatType.Excel95;
			}
			else if ((signature & 4294967295L) == 1178882085L)
			{
				fileFormatInfo.detectedFormat = FileFormatType.Pdf;
			}
			else if ((signature & 4294967295L) == 67324752L)
			{
				// For a zip signature, the stream and a new MemoryStream are handed to
				// NumberParser.CopyStream. The package is then read from that MemoryStream, not
				// from the caller's stream.
				MemoryStream memoryStream2 = new MemoryStream();
				NumberParser.CopyStream(stream, memoryStream2);
				ZipPackage package = ZipPackage.Read(memoryStream2);
				// DetectOpenXmlFormat returns false only when the package has no
				// [Content_Types].xml, and only then is a content.xml entry looked for and ODS
				// chosen. A content-types part with no recognised main type leaves the result
				// Unknown.
				if (!FileFormatUtil.DetectOpenXmlFormat(package, fileFormatInfo))
				{
					if (package.FindEntry("content.xml", true) != -1)
					{
						fileFormatInfo.detectedFormat = FileFormatType.ODS;
					}
				}
				package.Close();
				memoryStream2.Close();
			}
			else
			{
				// Anything else goes to the markup check, which receives the stream, the reader
				// that read the signature and the signature itself. Kinds 1 and 2 are the only
				// results mapped to a format.
				switch (NumberParser.GetMarkupKind(stream, binaryReader, signature))
				{
				case 1:
					fileFormatInfo.detectedFormat = FileFormatType.Excel2003XML;
					break;
				case 2:
					fileFormatInfo.detectedFormat = FileFormatType.Html;
					break;
				}
				// The extension decides only when content detection left the format Unknown and a
				// path was given, so the stream overload never gets here. The match ignores case:
				// report.CSV gives .csv and CSV, and other extensions stay Unknown.
				if (fileFormatInfo.detectedFormat == FileFormatType.Unknown && filePath != null)
				{
					string text2 = Path.GetExtension(filePath);
					if (text2 != null)
					{
						string text3;
						if ((text3 = text2.ToLower()) != null)
						{
							if (!(text3 == ".csv"))
							{
								if (text3 == ".txt")
								{
									fileFormatInfo.detectedFormat = FileFormatType.TabDelimited;
								}
							}
							else
							{
								fileFormatInfo.detectedFormat = FileFormatType.CSV;
							}
						}
					}
				}
			}
			return fileFormatInfo;
		}

		/// <summary>
		/// Reads [Content_Types].xml and maps the first child element whose ContentType names a
		/// known main part to a format. It returns false only when that part cannot be opened. An
		/// empty root, or a list with no known type, returns true with Unknown, which is set first
		/// so a value left by the caller never survives.
		/// </summary>
		private static bool DetectOpenXmlFormat(ZipPackage package, FileFormatInfo info)
		{
			// A null reader means the package has no part under this name.
			MarkupReader reader = OpcPackageHelper.OpenReader(package, "[Content_Types].xml", true);
			info.detectedFormat = FileFormatType.Unknown;
			if (reader == null)
			{
				return false;
			}
			reader.MoveToContent();
			if (reader.IsEmptyElement())
			{
				return true;
			}
			reader.Read();
			// Iterates over the root's children until its end element or the end of input.
			while (reader.NodeType() != XmlNodeKind.EndElement && reader.NodeType() != XmlNodeKind.None)
			{
				reader.MoveToContent();
				if (reader.NodeType() != XmlNodeKind.Element)
				{
					// Nodes that are not elements are skipped whole so the loop moves on.
					reader.SkipElement();
				}
				else
				{
					// Elements without a ContentType attribute, and those whose type matches none
					// below, leave the format Unknown.
					string text = reader.GetAttributeByName("ContentType");
					if (text != null)
					{
						// Each comparison is exact and case-sensitive. Workbook, template and
						// macro-enabled spreadsheet types map to the Xlsx family, and the binary
						// spreadsheet type, which has no +xml suffix, maps to Xlsb. Word,
						// presentation and Visio drawing types map to their own formats.
						if (!(text == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"))
						{
							if (!(text == "application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml"))
							{
								if (!(text == "application/vnd.ms-excel.sheet.macroEnabled.main+xml"))
								{
									if (!(text == "application/vnd.ms-excel.template.macroEnabled.main+xml"))
									{
										if (!(text == "application/vnd.ms-excel.sheet.binary.macroEnabled.main"))
										{
											if (!(text == "application/vnd.ms-word.document.macroEnabled.main+xml"))
											{
												if (!(text == "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"))
												{
													if (!(text == "application/vnd.ms-word.template.macroEnabledTemplate.main+xml"))
													{
														if (!(text == "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml"))
														{
															if (!(text == "application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml"))
															{
																if (!(text == "application/vnd.ms-powerpoint.presentation.macroEnabled.main+xml"))
																{
																	if (!(text == "application/vnd.openxmlformats-officedocument.presentationml.template.main+xml"))
																	{
																		if (!(text == "application/vnd.ms-powerpoint.template.macroEnabled.main+xml"))
																		{
																			if (!(text == "application/vnd.ms-powerpoint.slideshow.macroEnabled.main+xml"))
																			{
																				if (!(text == "application/vnd.openxmlformats-officedocument.presentationml.slideshow.main+xml"))
																				{
																					if (text == "application/vnd.ms-visio.drawing.main+xml")
																					{
																						info.detectedFormat = FileFormatType.VSDX;
																					}
																				}
																				else
																				{
																					info.detectedFormat = FileFormatType.Ppsx;
																				}
																			}
																			else
																			{
																				info.detectedFormat = FileFormatType.Ppsm;
																			}
																		}
																		else
																		{
																			info.detectedFormat = FileFormatType.Potm;
																		}
																	}
																	else
																	{
																		info.detectedFormat = FileFormatType.Potx;
																	}
																}
																else
																{
																	info.detectedFormat = FileFormatType.Pptm;
																}
															}
															else
															{
																info.detectedFormat = FileFormatType.Pptx;
															}
														}
														else
														{
															info.detectedFormat = FileFormatType.Dotm;
														}
													}
													else
													{
														info.detectedFormat = FileFormatType.Dotx;
													}
												}
												else
												{
													info.detectedFormat = FileFormatType.Docx;
												}
											}
											else
											{
												info.detectedFormat = FileFormatType.Docm;
											}
										}
										else
										{
											info.detectedFormat = FileFormatType.Xlsb;
										}
									}
									else
									{
										info.detectedFormat = FileFormatType.Xltm;
									}
								}
								else
								{
									info.detectedFormat = FileFormatType.Xlsm;
								}
							}
							else
							{
								info.detectedFormat = FileFormatType.Xltx;
							}
						}
						else
						{
							info.detectedFormat = FileFormatType.Xlsx;
						}
					}
					// The first recognised element ends the scan, so later elements cannot change
					// the result.
					if (info.detectedFormat != FileFormatType.Unknown)
					{
						break;
					}
					// Unrecognised elements are skipped together with their subtree before the
					// next MoveToContent.
					reader.SkipElement();
				}
			}
			return true;
		}

		/// <summary>
		/// Maps a format to a class id. All Excel formats share
		/// WorksheetCollection.rootStorageClassId, and each other listed family has one fixed id.
		/// Every unlisted format, such as CSV or ODS, falls through to the last id.
		/// </summary>
		internal static Guid GetFormatGuid(FileFormatType fileFormatType)
		{
			switch (fileFormatType)
			{
			case FileFormatType.Default:
			case FileFormatType.Xlsx:
			case FileFormatType.Xlsm:
			case FileFormatType.Xltx:
			case FileFormatType.Xltm:
			case FileFormatType.Excel2003XML:
			case FileFormatType.Xlsb:
			case FileFormatType.Excel95:
			case FileFormatType.Excel4:
			case FileFormatType.Excel3:
			case FileFormatType.Excel2:
				return WorksheetCollection.rootStorageClassId;
			case FileFormatType.Pdf:
				return new Guid("b801ca65-a1fc-11d0-85ad-444553540000");
			case FileFormatType.Doc:
				return new Guid("00020906-0000-0000-c000-000000000046");
			case FileFormatType.Ppt:
				return new Guid("64818d10-4f9b-11cf-86ea-00aa00b929e8");
			case FileFormatType.MapiMessage:
				return new Guid("00020d09-0000-0000-c000-000000000046");
			case FileFormatType.VSD:
				return new Guid("00021a14-0000-0000-c000-000000000046");
			case FileFormatType.Docx:
			case FileFormatType.Docm:
			case FileFormatType.Dotx:
			case FileFormatType.Dotm:
				return new Guid("f4754c9b-64f5-4b40-8af4-679732ac0607");
			case FileFormatType.Pptx:
			case FileFormatType.Pptm:
			case FileFormatType.Potx:
			case FileFormatType.Potm:
			case FileFormatType.Ppsx:
			case FileFormatType.Ppsm:
				return new Guid("cf4f55f4-8f87-4d47-80bb-5808164bb3f8");
			}
			return new Guid("0003000c-0000-0000-c000-000000000046");
		}

		/// <summary>
		/// 根据文件类型的格式返回装载格式.
		/// </summary>
		/// <param name="fileFormatType">文件格式.</param>
		/// <returns>装载格式.</returns>
		internal static LoadFormat GetLoadFormat(FileFormatType fileFormatType)
		{
			// Only Default maps to Excel97To2003, through the break and the return after the
			// switch. Older binary formats such as Excel95 or Excel2 hit the default branch and
			// give Unknown, as do Pdf and the word and presentation formats.
			switch (fileFormatType)
			{
			case FileFormatType.Default:
				break;
			case FileFormatType.Xlsx:
			case FileFormatType.Xlsm:
			case FileFormatType.Xltx:
			case FileFormatType.Xltm:
			case FileFormatType.Xlam:
				return LoadFormat.Xlsx;
			case FileFormatType.CSV:
				return LoadFormat.CSV;
			case FileFormatType.TabDelimited:
				return LoadFormat.TabDelimited;
			case FileFormatType.Excel2003XML:
				return LoadFormat.SpreadsheetML;
			case FileFormatType.Xlsb:
				return LoadFormat.Xlsb;
			case FileFormatType.Html:
				return LoadFormat.Html;
			case FileFormatType.MHtml:
				return LoadFormat.MHtml;
			case FileFormatType.ODS:
				return LoadFormat.ODS;
			default:
				return LoadFormat.Unknown;
			}
			return LoadFormat.Excel97To2003;
		}

		/// <summary>
		/// 把格式由<see cref="T:Aspose.Cells.SaveFormat" /> 转换为 <see cref="T:Aspose.Cells.FileFormatType" />
		/// </summary>
		/// <param name="saveFormat">SaveFormat格式</param>
		/// <param name="fileFormatType">FileFormatType格式</param>
		/// <returns>转换后的格式</returns>
		internal static FileFormatType ToFileFormatType(SaveFormat saveFormat, FileFormatType fileFormatType)
		{
			// Auto resolves to Xlsx. Save formats without a case here, such as XPS, TIFF, SVG or
			// Dif, return the caller's fileFormatType unchanged.
			switch (saveFormat)
			{
			case SaveFormat.Auto:
				return FileFormatType.Xlsx;
			case SaveFormat.Excel97To2003:
				return FileFormatType.Default;
			case SaveFormat.CSV:
				return FileFormatType.CSV;
			case SaveFormat.Xlsx:
				return FileFormatType.Xlsx;
			case SaveFormat.Xlsm:
				return FileFormatType.Xlsm;
			case SaveFormat.Xltx:
				return FileFormatType.Xltx;
			case SaveFormat.Xltm:
				return FileFormatType.Xltm;
			case SaveFormat.Xlam:
				return FileFormatType.Xlam;
			case SaveFormat.SpreadsheetML:
				return FileFormatType.Excel2003XML;
			case SaveFormat.Xlsb:
				return FileFormatType.Xlsb;
			case SaveFormat.TabDelimited:
				return FileFormatType.TabDelimited;
			case SaveFormat.Html:
				return FileFormatType.Html;
			case SaveFormat.MHtml:
				return FileFormatType.MHtml;
			case SaveFormat.Pdf:
				return FileFormatType.Pdf;
			case SaveFormat.ODS:
				return FileFormatType.ODS;
			}
			return fileFormatType;
		}

		/// <summary>
		/// 根据扩展名和保存格式选择保存选项对象
		/// </summary>
		/// <param name="fileName">扩展名或文件名</param>
		/// <param name="saveFormat">保存格式(可为<see cref="F:Aspose.Cells.SaveFormat.Unknown" />)</param>
		/// <param name="saveOptions">保存选项输入对象</param>
		/// <returns>新的保存选项</returns>
		internal static SaveOptions CreateSaveOptions(string fileName, SaveFormat saveFormat, SaveOptions saveOptions)
		{
			// Auto is resolved from the file name's extension through ExtensionToSaveFormat, so
			// book.xlsb gives Xlsb options. With no name, no extension or an unrecognised one,
			// Ooxml options built from saveOptions are returned.
			if (saveFormat == SaveFormat.Auto)
			{
				if (fileName != null)
				{
					string text = Path.GetExtension(fileName);
					if (text != null)
					{
						saveFormat = FileFormatUtil.ExtensionToSaveFormat(text);
					}
				}
				if (saveFormat == SaveFormat.Auto || saveFormat == SaveFormat.Unknown)
				{
					return new OoxmlSaveOptions(saveOptions);
				}
			}
			// MHtml, XPS, TIFF and SVG options are built from the format alone, and Dif from no
			// arguments, so the incoming saveOptions settings are not carried over for them. Any
			// unlisted format, including Unknown passed in directly, gets Ooxml options.
			switch (saveFormat)
			{
			case SaveFormat.Excel97To2003:
				return new XlsSaveOptions(saveOptions);
			case SaveFormat.Xlsx:
			case SaveFormat.Xlsm:
			case SaveFormat.Xltx:
			case SaveFormat.Xltm:
			case SaveFormat.Xlam:
				return new OoxmlSaveOptions(saveFormat, saveOptions);
			case SaveFormat.CSV:
			case SaveFormat.TabDelimited:
				return new TxtSaveOptions(saveFormat, saveOptions);
			case SaveFormat.Html:
				return new HtmlSaveOptions(saveOptions);
			case SaveFormat.MHtml:
				return new HtmlSaveOptions(SaveFormat.MHtml);
			case SaveFormat.Pdf:
				return new PdfSaveOptions(saveOptions);
			case SaveFormat.ODS:
				return new OdsSaveOptions(saveOptions);
			case SaveFormat.SpreadsheetML:
				return new SpreadsheetML2003SaveOptions(saveOptions);
			case SaveFormat.Xlsb:
				return new XlsbSaveOptions(saveOptions);
			case SaveFormat.XPS:
				return new XpsSaveOptions(saveFormat);
			case SaveFormat.TIFF:
				return new ImageSaveOptions(saveFormat);
			case SaveFormat.SVG:
				return new SvgSaveOptions(saveFormat);
			case SaveFormat.Dif:
				return new DifSaveOptions();
			}
			return new OoxmlSaveOptions(saveOptions);
		}

		internal static string GetFormatCategory(FileFormatType fileFormatType)
		{
			// Returns a display category. Every format not listed, such as CSV, ODS or
			// MapiMessage, is reported as Package.
			switch (fileFormatType)
			{
			case FileFormatType.Pdf:
				return "Acrobat Document";
			case FileFormatType.Default:
			case FileFormatType.Xlsx:
			case FileFormatType.Xlsm:
			case FileFormatType.Xltx:
			case FileFormatType.Xltm:
			case FileFormatType.Xlsb:
			case FileFormatType.Excel95:
			case FileFormatType.Excel4:
			case FileFormatType.Excel3:
			case FileFormatType.Excel2:
				return "Worksheet";
			case FileFormatType.VSD:
			case FileFormatType.VSDX:
				return "Visio";
			case FileFormatType.Docx:
			case FileFormatType.Doc:
			case FileFormatType.Docm:
			case FileFormatType.Dotx:
			case FileFormatType.Dotm:
				return "Document";
			case FileFormatType.Pptx:
			case FileFormatType.Ppt:
			case FileFormatType.Pptm:
			case FileFormatType.Potx:
			case FileFormatType.Potm:
			case FileFormatType.Ppsx:
			case FileFormatType.Ppsm:
				return "Presentation";
			}
			return "Package";
		}

		internal static string GetFileExtension(FileFormatType fileFormatType, string defaultExtension)
		{
			// All binary Excel versions share .xls. Formats without a case, such as Xlam,
			// Ole10Native or Ooxml, return the caller's defaultExtension.
			switch (fileFormatType)
			{
			case FileFormatType.Default:
			case FileFormatType.Excel95:
			case FileFormatType.Excel4:
			case FileFormatType.Excel3:
			case FileFormatType.Excel2:
				return ".xls";
			case FileFormatType.Xlsx:
				return ".xlsx";
			case FileFormatType.Xlsm:
				return ".xlsm";
			case FileFormatType.Xltx:
				return ".xltx";
			case FileFormatType.Xltm:
				return ".xltm";
			case FileFormatType.CSV:
				return ".csv";
			case FileFormatType.TabDelimited:
				return ".txt";
			case FileFormatType.Html:
				return ".html";
			case FileFormatType.MHtml:
				return ".mht";
			case FileFormatType.Pdf:
				return ".pdf";
			case FileFormatType.ODS:
				return ".ods";
			case FileFormatType.Excel2003XML:
				return ".xml";
			case FileFormatType.Xlsb:
				return ".xlsb";
			case FileFormatType.XPS:
				return ".xps";
			case FileFormatType.TIFF:
				return ".tiff";
			case FileFormatType.Docx:
				return ".docx";
			case FileFormatType.Pptx:
				return ".pptx";
			case FileFormatType.Docm:
				return ".docm";
			case FileFormatType.Dotx:
				return ".dotx";
			case FileFormatType.Dotm:
				return ".dotm";
			case FileFormatType.Pptm:
				return ".pptm";
			case FileFormatType.Potx:
				return ".potx";
			case FileFormatType.Potm:
				return ".potm";
			case FileFormatType.Ppsx:
				return ".ppsx";
			case FileFormatType.Ppsm:
				return ".ppsm";
			case FileFormatType.SVG:
				return ".svg";
			case FileFormatType.Dif:
				return ".dif";
			case FileFormatType.Doc:
				return ".doc";
			case FileFormatType.Ppt:
				return ".ppt";
			case FileFormatType.MapiMessage:
				return ".msg";
			case FileFormatType.VSD:
				return ".vsd";
			case FileFormatType.VSDX:
				return ".vsdx";
			case FileFormatType.MSEquation:
				return ".bin";
			}
			return defaultExtension;
		}

		/// <summary>
		/// 根据扩展名选择FileFormatType对象
		/// </summary>
		/// <param name="extension">扩展名</param>
		/// <param name="fileFormatType">默认格式</param>
		/// <returns>新的FileFormatType格式</returns>
		internal static FileFormatType ExtensionToFileFormatType(string extension, FileFormatType fileFormatType)
		{
			// The extension must include its leading dot, so a bare xlsx matches no case and the
			// fallback is returned, just as for null. Matching ignores case, so .XLSX gives Xlsx.
			// Both .xls and .xlt give Default, and .sldx gives Pptx.
			FileFormatType result = fileFormatType;
			if (extension != null)
			{
				switch (extension.ToLower())
				{
				case ".xls":
				case ".xlt":
					result = FileFormatType.Default;
					break;
				case ".xlsx":
					result = FileFormatType.Xlsx;
					break;
				case ".xlsm":
					result = FileFormatType.Xlsm;
					break;
				case ".xlam":
					result = FileFormatType.Xlam;
					break;
				case ".xml":
					result = FileFormatType.Excel2003XML;
					break;
				case ".xltx":
					result = FileFormatType.Xltx;
					break;
				case ".xlsb":
					result = FileFormatType.Xlsb;
					break;
				case ".xltm":
					result = FileFormatType.Xltm;
					break;
				case ".htm":
				case ".html":
					result = FileFormatType.Html;
					break;
				case ".mht":
				case ".mhtml":
					result = FileFormatType.MHtml;
					break;
				case ".txt":
					result = FileFormatType.TabDelimited;
					break;
				case ".csv":
					result = FileFormatType.CSV;
					break;
				case ".pdf":
					result = FileFormatType.Pdf;
					break;
				case ".ods":
					result = FileFormatType.ODS;
					break;
				case ".xps":
					result = FileFormatType.XPS;
					break;
				case ".tiff":
					result = FileFormatType.TIFF;
					break;
				case ".svg":
					result = FileFormatType.SVG;
					break;
				case ".dif":
					result = FileFormatType.Dif;
					break;
				case ".docx":
					result = FileFormatType.Docx;
					break;
				case ".docm":
					result = FileFormatType.Docm;
					break;
				case ".dotm":
					result = FileFormatType.Dotm;
					break;
				case ".dotx":
					result = FileFormatType.Dotx;
					break;
				case ".pptx":
					result = FileFormatType.Pptx;
					break;
				case ".pptm":
					result = FileFormatType.Pptm;
					break;
				case ".ppsx":
					result = FileFormatType.Ppsx;
					break;
				case ".ppsm":
					result = FileFormatType.Ppsm;
					break;
				case ".potx":
					result = FileFormatType.Potx;
					break;
				case ".potm":
					result = FileFormatType.Potm;
					break;
				case ".sldx":
					result = FileFormatType.Pptx;
					break;
				case ".doc":
					result = FileFormatType.Doc;
					break;
				case ".ppt":
					result = FileFormatType.Ppt;
					break;
				case ".msg":
					result = FileFormatType.MapiMessage;
					break;
				case ".vsd":
					result = FileFormatType.VSD;
					break;
				case ".vsdx":
					result = FileFormatType.VSDX;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// 根据扩展名选择SaveFormat对象
		/// </summary>
		/// <param name="extension">扩展名</param>
		/// <returns>新的SaveFormat格式</returns>
		public static SaveFormat ExtensionToSaveFormat(string @extension)
		{
			// Null or empty gives Unknown. A missing dot is added before the case-insensitive
			// match, so CSV becomes .CSV, then .csv, and gives CSV.
			if (string.IsNullOrEmpty(@extension))
			{
				return SaveFormat.Unknown;
			}
			if (@extension[0] != '.')
			{
				@extension = "." + @extension;
			}
			// Only spreadsheet, web, text, Pdf, XPS and Dif extensions are known here. Word,
			// presentation, image and Visio extensions give Unknown, which CreateSaveOptions turns
			// into Ooxml options.
			switch (@extension.ToLower())
			{
			case ".xls":
			case ".xlt":
				return SaveFormat.Excel97To2003;
			case ".xlsx":
				return SaveFormat.Xlsx;
			case ".xlsm":
				return SaveFormat.Xlsm;
			case ".xlam":
				return SaveFormat.Xlam;
			case ".xml":
				return SaveFormat.SpreadsheetML;
			case ".xltx":
				return SaveFormat.Xltx;
			case ".xlsb":
				return SaveFormat.Xlsb;
			case ".xltm":
				return SaveFormat.Xltm;
			case ".htm":
			case ".html":
				return SaveFormat.Html;
			case ".mht":
			case ".mhtml":
				return SaveFormat.MHtml;
			case ".txt":
				return SaveFormat.TabDelimited;
			case ".csv":
				return SaveFormat.CSV;
			case ".pdf":
				return SaveFormat.Pdf;
			case ".ods":
			case ".ots":
				return SaveFormat.ODS;
			case ".xps":
				return SaveFormat.XPS;
			case ".dif":
				return SaveFormat.Dif;
			}
			return SaveFormat.Unknown;
		}

		/// <summary>
		/// 根据扩展名是否是模板格式
		/// </summary>
		/// <param name="extension">扩展名</param>
		/// <returns>如果是则返回true, 否则返回false</returns>
		public static bool IsTemplateFormat(string @extension)
		{
			// Normalises the input to a lower-case extension with a leading dot. So XLTM and .Xltm
			// both become .xltm and return true; .xlt, .xltx and .ots are the other template
			// extensions.
			if (@extension[0] == '.')
			{
				@extension = @extension.ToLower();
			}
			else
			{
				@extension = "." + @extension.ToLower();
			}
			string text;
			return (text = @extension) != null && (text == ".xlt" || text == ".xltx" || text == ".xltm" || text == ".ots");
		}

		/// <summary>
		/// 装载格式转扩展名
		/// </summary>
		/// <param name="loadFormat">装载格式.</param>
		/// <returns>扩展名称.</returns>
		public static string LoadFormatToExtension(LoadFormat loadFormat)
		{
			// Formats without a case here, including Auto, Html and MHtml, return null, so callers
			// must handle a missing extension.
			switch (loadFormat)
			{
			case LoadFormat.Excel97To2003:
				return ".xls";
			case LoadFormat.Xlsx:
				return ".xlsx";
			case LoadFormat.CSV:
				return ".csv";
			case LoadFormat.SpreadsheetML:
				return ".xml";
			case LoadFormat.Xlsb:
				return ".xlsb";
			case LoadFormat.TabDelimited:
				return ".txt";
			case LoadFormat.ODS:
				return ".ods";
			}
			return null;
		}

		/// <summary>
		/// 装载格式转保存格式
		/// </summary>
		/// <param name="loadFormat">装载格式.</param>
		/// <returns>保存格式.</returns>
		public static SaveFormat LoadFormatToSaveFormat(LoadFormat loadFormat)
		{
			// Maps the load formats that also exist in SaveFormat one to one, and every other load
			// format gives Unknown.
			switch (loadFormat)
			{
			case LoadFormat.Auto:
				return SaveFormat.Auto;
			case LoadFormat.Excel97To2003:
				return SaveFormat.Excel97To2003;
			case LoadFormat.Xlsx:
				return SaveFormat.Xlsx;
			case LoadFormat.CSV:
				return SaveFormat.CSV;
			case LoadFormat.SpreadsheetML:
				return SaveFormat.SpreadsheetML;
			case LoadFormat.Xlsb:
				return SaveFormat.Xlsb;
			case LoadFormat.TabDelimited:
				return SaveFormat.TabDelimited;
			case LoadFormat.ODS:
				return SaveFormat.ODS;
			}
			return SaveFormat.Unknown;
		}

		/// <summary>
		/// 根据保存格式返回扩展名.
		/// </summary>
		/// <param name="format">保存格式.</param>
		/// <returns>目标保存格式扩展名.</returns>
		public static string SaveFormatToExtension(SaveFormat format)
		{
			string result;
			// Unlike GetFileExtension, this has no entry for MHtml, XPS, TIFF, SVG or Dif, and all
			// of them give null.
			switch (format)
			{
			case SaveFormat.Excel97To2003:
				result = ".xls";
				break;
			case SaveFormat.Xlsx:
				result = ".xlsx";
				break;
			case SaveFormat.Xlsm:
				result = ".xlsm";
				break;
			case SaveFormat.Xltx:
				result = ".xltx";
				break;
			case SaveFormat.Xltm:
				result = ".xltm";
				break;
			case SaveFormat.Xlam:
				result = ".xlam";
				break;
			case SaveFormat.CSV:
				result = ".csv";
				break;
			case SaveFormat.TabDelimited:
				result = ".txt";
				break;
			case SaveFormat.Html:
				result = ".html";
				break;
			case SaveFormat.Pdf:
				result = ".pdf";
				break;
			case SaveFormat.ODS:
				result = ".ods";
				break;
			case SaveFormat.SpreadsheetML:
				result = ".xml";
				break;
			case SaveFormat.Xlsb:
				result = ".xlsb";
				break;
			default:
				result = null;
				break;
			}
			return result;
		}

		/// <summary>
		/// 保存格式转装载格式
		/// </summary>
		/// <param name="saveFormat">保存格式</param>
		/// <returns>装载格式</returns>
		public static LoadFormat SaveFormatToLoadFormat(SaveFormat saveFormat)
		{
			// Template and macro-enabled OOXML formats all load as Xlsx. Html and Pdf give Unknown
			// explicitly, the same result as the default branch.
			switch (saveFormat)
			{
			case SaveFormat.Auto:
				return LoadFormat.Auto;
			case SaveFormat.Excel97To2003:
				return LoadFormat.Excel97To2003;
			case SaveFormat.Xlsx:
			case SaveFormat.Xltx:
				return LoadFormat.Xlsx;
			case SaveFormat.CSV:
				return LoadFormat.CSV;
			case SaveFormat.Xlsm:
			case SaveFormat.Xltm:
			case SaveFormat.Xlam:
				return LoadFormat.Xlsx;
			case SaveFormat.SpreadsheetML:
				return LoadFormat.SpreadsheetML;
			case SaveFormat.Xlsb:
				return LoadFormat.Xlsb;
			case SaveFormat.TabDelimited:
				return LoadFormat.TabDelimited;
			case SaveFormat.Html:
				return LoadFormat.Unknown;
			case SaveFormat.Pdf:
				return LoadFormat.Unknown;
			case SaveFormat.ODS:
				return LoadFormat.ODS;
			default:
				return LoadFormat.Unknown;
			}
		}

		/// <summary>
		/// 选择保存选项对象
		/// </summary>
		/// <param name="fileFormatType">文件格式</param>
		/// <param name="saveOptions">输入的保存选项对象</param>
		/// <returns>新的保存选项对象</returns>
		internal static SaveOptions CreateSaveOptionsForFormat(FileFormatType fileFormatType, SaveOptions saveOptions)
		{
			// Unlike CreateSaveOptions, this is keyed by FileFormatType. The TIFF case sets the
			// save format on the caller's saveOptions object itself before converting it, so
			// saveOptions must not be null there and the caller sees the change. Formats without a
			// case, such as Docx or Excel95, get Xlsx options.
			switch (fileFormatType)
			{
			case FileFormatType.Default:
				return new XlsSaveOptions(saveOptions);
			case FileFormatType.Xlsx:
				return new OoxmlSaveOptions(SaveFormat.Xlsx, saveOptions);
			case FileFormatType.Xlsm:
				return new OoxmlSaveOptions(SaveFormat.Xlsm, saveOptions);
			case FileFormatType.Xltx:
				return new OoxmlSaveOptions(SaveFormat.Xltx, saveOptions);
			case FileFormatType.Xltm:
				return new OoxmlSaveOptions(SaveFormat.Xltm, saveOptions);
			case FileFormatType.Xlam:
				return new OoxmlSaveOptions(SaveFormat.Xlam, saveOptions);
			case FileFormatType.CSV:
				return new TxtSaveOptions(SaveFormat.CSV, saveOptions);
			case FileFormatType.Excel2003XML:
				return new SpreadsheetML2003SaveOptions(saveOptions);
			case FileFormatType.Xlsb:
				return new XlsbSaveOptions(saveOptions);
			case FileFormatType.Html:
				return new HtmlSaveOptions(saveOptions);
			case FileFormatType.MHtml:
				return new HtmlSaveOptions(saveOptions, true);
			case FileFormatType.TabDelimited:
				return new TxtSaveOptions(SaveFormat.TabDelimited, saveOptions);
			case FileFormatType.XPS:
				return XpsSaveOptions.FromSaveOptions(saveOptions);
			case FileFormatType.TIFF:
				saveOptions.SetSaveFormat(SaveFormat.TIFF);
				return ImageSaveOptions.FromSaveOptions(saveOptions);
			case FileFormatType.SVG:
				return SvgSaveOptions.FromSaveOptions(saveOptions);
			case FileFormatType.Dif:
				return new DifSaveOptions(saveOptions);
			case FileFormatType.Pdf:
				return new PdfSaveOptions(saveOptions);
			case FileFormatType.ODS:
				return new OdsSaveOptions(saveOptions);
			}
			return new OoxmlSaveOptions(SaveFormat.Xlsx, saveOptions);
		}

		/// <summary>
		/// 是否是Excel2007以上格式.
		/// </summary>
		/// <param name="fileFormatType">文件格式.</param>
		/// <returns>如果是Excel2007格式则返回true.</returns>
		internal static bool IsOpenXmlFormat(FileFormatType fileFormatType)
		{
			// True for the spreadsheet OOXML formats including Xlsb, for the word and presentation
			// OOXML formats, and for VSDX. Xlam is not in the list and gives false.
			return fileFormatType == FileFormatType.Xlsx || fileFormatType == FileFormatType.Xlsm || fileFormatType == FileFormatType.Xltx || fileFormatType == FileFormatType.Xltm || fileFormatType == FileFormatType.Xlsb || fileFormatType == FileFormatType.VSDX || fileFormatType == FileFormatType.Docm || fileFormatType == FileFormatType.Dotx || fileFormatType == FileFormatType.Dotm || fileFormatType == FileFormatType.Pptx || fileFormatType == FileFormatType.Pptm || fileFormatType == FileFormatType.Potx || fileFormatType == FileFormatType.Potm || fileFormatType == FileFormatType.Ppsx || fileFormatType == FileFormatType.Ppsm || fileFormatType == FileFormatType.Docx;
		}
	}
}
