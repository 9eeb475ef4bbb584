using System;
using System.Data;
using GeneralClass;

namespace BaseForms
{
    /// <summary>
    /// The filter of a dynamic query: the rows of the filter node's list (dsChild, column 0 the
    /// id, column 1 the text shown, bool column Selected the ticks) with check boxes; the ids of
    /// the ticked rows are strFilterParty.
    /// </summary>
    public class frmFilterDynamic : frmFilter
    {
        /// <summary>The rows to choose from: Tables[0] of the child query's result.</summary>
        public DataSet dsChild;

        /// <summary>The filter node definition (Tables[0].Rows[0]: Filter, Query).</summary>
        public DataSet dsParent;

        /// <summary>
        /// Takes the filter node: its name (column Filter, when the node has it) becomes the
        /// caption of the window and of the list.
        /// </summary>
        public void SetParentNode(DataSet dsParentNode)
        {
            DataTable dtNode = dsParentNode.Tables[0];
            Text = dtNode.Columns.Contains("Filter") ? SwilConvert.ToString(dtNode.Rows[0]["Filter"]) : "Filter";
        }

        protected override void OnLoad(EventArgs e)
        {
            SetList(Text, dsChild.Tables[0]);
            base.OnLoad(e);
        }
    }
}
