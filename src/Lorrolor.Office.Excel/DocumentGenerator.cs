using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.IO;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// OpenXml 文档生成器
    /// </summary>
    public abstract class DocumentGenerator : IDocumentGenerator, System.IDisposable
    {
        protected SpreadsheetDocument _document;
        protected Stream _stream;
        private bool _isEditable;
        private SpreadsheetDocumentType _documentType = SpreadsheetDocumentType.Workbook;

        protected DocumentGenerator() : this((string)null, true)
        {
        }

        protected DocumentGenerator(string filePath, bool isEditable)
        {
            this._isEditable = isEditable;
            Stream stream = null;
            // A missing or blank path is treated like having no template. If the generator is
            // editable, an empty workbook is created instead.
            if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
            {
                stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            this.InitDocument(stream);
            if (stream != null)
            {
                // It is safe to close this here, because InitDocument has already copied the
                // contents into its own MemoryStream.
                stream.Close();
                stream.Dispose();
            }
        }

        protected DocumentGenerator(Stream stream, bool isEditable)
        {
            this._isEditable = isEditable;
            this.InitDocument(stream);
        }

        private void InitDocument(Stream stream)
        {
            this._documentType = SpreadsheetDocumentType.Workbook;

            Stream newStream = null;

            // A zero-length stream counts as no template. A non-editable generator given no
            // content ends up with no document.
            if (stream != null && stream.Length > 0)
            {
                try
                {
                    newStream = new MemoryStream();
                    // The copy starts at the source stream's current position. A stream that has
                    // already been read to the end gives an empty copy.
                    stream.CopyTo(newStream);

                    // With AutoSave off, changes reach _stream only through GetStream (Save) or
                    // SaveAs.
                    this._document = SpreadsheetDocument.Open(newStream, this._isEditable, new OpenSettings { AutoSave = false });
                }
                catch (System.Exception) when (!this._isEditable)
                {
                    // 读取器忽略无法打开的文档；写入器的模板错误照常抛出
                }
            }
            else if (this._isEditable)
            {
                newStream = new MemoryStream();

                this._document = SpreadsheetDocument.Create(newStream, this._documentType, false);
            }

            this._stream = newStream;
        }

        /// <summary>
        /// 获取文档流, 并且自动保存
        /// </summary>
        /// <returns></returns>
        public Stream GetStream()
        {
            // Save writes the pending parts into the package, but on .NET Core the package writes
            // its zip into _stream only when it is closed; so the package is cloned into a new
            // stream, which the caller owns, and the clone is closed to write it out.
            this._document.Save();
            var stream = new MemoryStream();
            this._document.Clone(stream).Dispose();

            return stream;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveAs(string filePath)
        {
            // SaveAs returns a second document bound to the file. Disposing it right away flushes
            // the file and releases it, while _document stays open.
            this._document.SaveAs(filePath).Dispose();
        }

        public virtual void Dispose()
        {
            if (this._document != null)
            {
                this._document.Close();
                this._document.Dispose();
            }

            if (_stream != null)
            {
                this._stream.Close();
                this._stream.Dispose();
            }

            // Clearing the fields makes a repeated Dispose call do nothing.
            this._document = null;
            this._stream = null;
        }
    }
}
