/*
 * Carries the data for workspace events. Each constructor fills a different subset: node alone,
 * node plus name, node plus show flag, id plus two selection flags, or name alone. Everything else
 * keeps its default of null node and id, false flags and an empty name. Every value also has a
 * setter, so a handler must know which constructor the raiser used to tell which values are
 * meaningful.
 */
using System;

namespace TeldeNix.VoyageDistance.Controls
{
    public class WorkspaceEventArgs : EventArgs
    {
        private WorkspaceBaseNode _workspaceBaseNode = null;
        private bool _selectNull = false;
        private bool _selectLeaf = false;
        private bool _toShow = false;
        private string _id = null;

        public WorkspaceBaseNode WorkspaceBaseNode
        {
            get { return _workspaceBaseNode; }
            set { _workspaceBaseNode = value; }
        }

        /// <summary>
        /// Reads and writes _selectLeaf, the flag set by the third argument of the id constructor.
        /// </summary>
        public bool SelectLeft
        {
            get { return _selectLeaf; }
            set { _selectLeaf = value; }
        }
        public bool SelectNull
        {
            get { return _selectNull; }
            set { _selectNull = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool ToShow
        {
            get { return _toShow; }
            set { _toShow = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Starts as an empty string, so Name is null only when null is passed in or assigned.
        /// </summary>
        private string _name = "";

        public WorkspaceEventArgs(WorkspaceBaseNode node)
        {
            _workspaceBaseNode = node;
        }

        public WorkspaceEventArgs(WorkspaceBaseNode node, string name)
        {
            _workspaceBaseNode = node;
            _name = name;
        }

        public WorkspaceEventArgs(WorkspaceBaseNode node, bool toShow)
        {

            _workspaceBaseNode = node;
            _toShow = toShow;
        }

        /// <summary>
        /// The only constructor that sets the id and both selection flags; WorkspaceBaseNode stays
        /// null here.
        /// </summary>
        public WorkspaceEventArgs(string id, bool selNull, bool selLeaf)
        {
            _id = id;
            _selectNull = selNull;
            _selectLeaf = selLeaf;
        }

        public WorkspaceEventArgs(string name)
        {
            _name = name;
        }


    }
}
