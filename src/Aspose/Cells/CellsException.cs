/*
 * Exception raised for cell and formula failures, carrying an ExceptionType code beside the
 * message. The serialization constructor restores both from the "message" and "code" entries.
 */
namespace Aspose.Cells
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.Serialization;

	[Serializable]
	[ComVisible(true)]
	public class CellsException : ApplicationException
	{
		private ExceptionType m_Code;

		public ExceptionType Code
		{
			get
			{
				return this.m_Code;
			}
		}

		internal CellsException(ExceptionType type, string message) : base(message)
		{
			this.m_Code = type;
		}

		internal CellsException(ExceptionType type, string message, Exception innerException) : base(message, innerException)
		{
			this.m_Code = type;
		}

		protected CellsException(SerializationInfo info, StreamingContext context) : base(info.GetString("message"))
		{
			this.m_Code = (ExceptionType)info.GetValue("code", typeof(ExceptionType));
		}
	}
}
