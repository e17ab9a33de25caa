/*
 * Plain holder of pane names and a split index, with the top-left pane defaulting to "topLeft".
 */
namespace App.Records {
	internal class PaneInfo {
		internal string topLeftPaneName = "topLeft";

		internal string activePaneName;

		internal int splitIndex;

		internal string pane;
	}
}
