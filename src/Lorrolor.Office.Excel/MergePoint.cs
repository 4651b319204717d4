/*
 * Holds the two corner cell names of a merged range, fixed at construction. Both constructors pass
 * through InitMergeCell, and the numeric one first turns its coordinates into names with
 * ExcelTools.GetCellName.
 */
namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 单元格合并坐标
    /// </summary>
    public class MergePoint
    {
        /// <summary>
        /// 起始单元格名称
        /// </summary>
        public string BeginCellName
        {
            get
            {
                return this._beginCellName;
            }
        }

        /// <summary>
        /// 结束单元格名称
        /// </summary>
        public string EndCellName
        {
            get
            {
                return this._endCellName;
            }
        }

        private string _beginCellName;
        private string _endCellName;

        public MergePoint(string beginCellName, string endCellName)
        {
            this.InitMergeCell(beginCellName, endCellName);
        }

        /// <summary>
        /// Each corner's X and Y are handed to GetCellName in that order, so their meaning follows
        /// that method.
        /// </summary>
        public MergePoint(int beginCell_X, int beginCell_Y, int endCell_X, int endCell_Y)
        {
            this.InitMergeCell(ExcelTools.GetCellName(beginCell_X, beginCell_Y),
                               ExcelTools.GetCellName(endCell_X, endCell_Y));
        }

        private void InitMergeCell(string beginCellName, string endCellName)
        {
            // Names are stored as given, with no check of their order or format.
            this._beginCellName = beginCellName;
            this._endCellName = endCellName;
        }
    }
}
