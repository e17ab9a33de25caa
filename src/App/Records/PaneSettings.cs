/*
 * Plain holder for horizontal and vertical split amounts and pane names; the pane type defaults to
 * "split".
 */
namespace App.Records {
	internal class PaneSettings {
		internal double horizontalSplit;

		internal double verticalSplit;

		internal string paneType = "split";

		internal string activePane;

		internal string topLeftPane = "topLeft";
	}
}
