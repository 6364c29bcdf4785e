/*
 * A WPF window for building a numbered list of .wav files from a source folder and copying them
 * into a destination folder as WF<n>.wav. The constructor and the browse handlers set and create
 * the two folders, which must end in a backslash because file names are appended to them directly.
 * Add, Remove, MoveUp and MoveDown edit lbSelectedWaveFiles, whose items are KeyValuePair<int,
 * string>: a file number, and " - " followed by the full source path. CurrentFileNbr holds the
 * next number to give out. btnStartCopy_Click then reads those pairs to name the copies and write
 * WaveFileList.txt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace WaveFileMgr {

   /// <summary>
   /// Interaction logic for MainWindow.xaml
   /// </summary>
   public partial class MainWindow : Window {

      public MainWindow() {
         InitializeComponent();

         // Both defaults end in a backslash, because the code later builds paths by plain
         // concatenation, such as folder + "WF1.wav".
         this.tbSourceFolder.Text = "C:\\MED-WaveFiles\\Source Wave Files\\";
         this.tbDestinationFolder.Text = "C:\\MED-WaveFiles\\Converted Wave Files\\";

         if (Directory.Exists(this.tbSourceFolder.Text)) {
            this.FillSourceListBox(this.tbSourceFolder.Text);
         }
         else {
            // A new source folder has no files, so the source list stays empty in this branch.
            Directory.CreateDirectory(this.tbSourceFolder.Text);
            MessageBox.Show("Default Source folder (" + this.tbSourceFolder.Text + ") was created");
         }

         if (!Directory.Exists(this.tbDestinationFolder.Text)) {
            Directory.CreateDirectory(this.tbDestinationFolder.Text);
            MessageBox.Show("Default Desination folder (" + this.tbDestinationFolder.Text + ") was created");
         }
      }


      /// <summary>
      /// The number for the next added entry. Add increments it, and Remove leaves it at Count + 1
      /// after renumbering.
      /// </summary>
      private int CurrentFileNbr = 1;
      /// <summary>
      /// Caps the selected list size, and sizes Remove's scratch arrays, which works because Add
      /// never lets the list exceed it.
      /// </summary>
      public const int MAX_NBR_FILES = 255;
      private int count;

      /// <summary>
      /// Called after each folder or list change so that an earlier "Copy Complete" status does not
      /// remain shown.
      /// </summary>
      private void ClearStatusBoxes() {
         this.tbCopyStatus.Text = "";
         this.tbCreateFileStatus.Text = "";
      }



      #region Browse Button Routines

      // Select source folder where wave files are found
      private void btnBrowseSource_Click(object sender, RoutedEventArgs e) {
         System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

         dlg.SelectedPath = this.tbSourceFolder.Text;

         if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
            this.tbSourceFolder.Text = dlg.SelectedPath;

            // Without the backslash, "C:\Waves" + "a.wav" would produce "C:\Wavesa.wav" in
            // FillSourceListBox.
            if (!this.tbSourceFolder.Text.EndsWith("\\")) {
               this.tbSourceFolder.Text = this.tbSourceFolder.Text + "\\";
            }

            if (this.tbSourceFolder.Text.Length > 0) {
               this.FillSourceListBox(this.tbSourceFolder.Text);
            }
         }

         this.ClearStatusBoxes();
      }

      /// <summary>
      /// Each list item is folderName + file name, so folderName must end in a backslash. If the
      /// folder is missing or holds no .wav files, a message is shown and the previous list
      /// contents stay.
      /// </summary>
      private void FillSourceListBox(string folderName) {
         DirectoryInfo dirInfo = new DirectoryInfo(folderName);

         if (!dirInfo.Exists) {
            MessageBox.Show("Source folder (" + folderName + ") not found");
            return;
         }

         FileInfo[] fileInfo = dirInfo.GetFiles("*.wav");

         if (fileInfo.Length == 0) {
            MessageBox.Show("No wave files found in specified Source folder");
            return;
         }

         // The old entries are cleared only after a non-empty result is found.
         while (this.lbSourceWaveFiles.Items.Count > 0) {
            this.lbSourceWaveFiles.Items.RemoveAt(0);
         }

         foreach (FileInfo Item in fileInfo) {
            this.lbSourceWaveFiles.Items.Add(folderName + Item.Name);
         }
      }


      // Select destination folder where selected wave files are saved

      private void btnBrowseDestination_Click(object sender, RoutedEventArgs e) {
         System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

         dlg.SelectedPath = this.tbDestinationFolder.Text;

         if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
            this.tbDestinationFolder.Text = dlg.SelectedPath;
            if (!this.tbDestinationFolder.Text.EndsWith("\\")) {
               this.tbDestinationFolder.Text = this.tbDestinationFolder.Text + "\\";
            }

            // The folder is created here so that the later copy has a target.
            if (!Directory.Exists(this.tbDestinationFolder.Text)) {
               Directory.CreateDirectory(this.tbDestinationFolder.Text);
               MessageBox.Show("Creating specified Selected wave files directory (" + this.tbDestinationFolder.Text + ")");
            }
         }

         this.ClearStatusBoxes();
      }

      #endregion

      #region Source/Destination List Routines

      /// <summary>
      /// Appends each selected source path as a numbered entry. The " - " prefix on the value is
      /// the separator that btnStartCopy_Click splits on. For example, with CurrentFileNbr at 3,
      /// adding two files gives keys 3 and 4 and leaves CurrentFileNbr at 5.
      /// </summary>
      private void btnAdd_Click(object sender, RoutedEventArgs e) {

         int i;
         string destFileName;


         if (this.lbSourceWaveFiles.SelectedItem == null) {
            MessageBox.Show("Select a selected wave file to ADD.");
            return;
         }

         this.count = this.lbSourceWaveFiles.SelectedItems.Count;

         // The selected list may hold at most MAX_NBR_FILES entries, counting those already in it.
         if (this.lbSelectedWaveFiles.Items.Count + this.count > MAX_NBR_FILES) {
            // The whole add is refused rather than partly done; for example, 250 listed plus 6
            // selected gives 256, which is over 255.
            MessageBox.Show("Max # of wave files have been selected.");
            return;
         }

         for (i = 0; i < this.count; i++) {

            destFileName = " - " + this.lbSourceWaveFiles.SelectedItems[i].ToString();
            this.lbSelectedWaveFiles.Items.Add(new KeyValuePair<int, string>(this.CurrentFileNbr, destFileName));
            this.CurrentFileNbr++;
         }

         this.ClearStatusBoxes();
      }


      // Remove the selected files from the selected list 

      private void btnRemove_Click(object sender, RoutedEventArgs e) {
         // Removes every selected entry and renumbers the rest from 1 with no gaps, so the copies
         // are named WF1..WFn.
         int i, j, nbrItems;
         int[] fileNbrs = new int[MAX_NBR_FILES];
         string[] Line = new string[MAX_NBR_FILES];


         if (this.lbSelectedWaveFiles.SelectedItem == null) {
            MessageBox.Show("Select a selected wave file to REMOVE.");
            return;
         }


         // Remove Selected File 
         nbrItems = this.lbSelectedWaveFiles.Items.Count;

         int nbrSel = this.lbSelectedWaveFiles.SelectedItems.Count;
         j = 0;

         int[] temp = new int[MAX_NBR_FILES];

         // KeyValuePair equality compares both key and number, and keys are unique, so the same
         // file added twice is still matched by its own entry. The matching indices are collected
         // in ascending order.
         for (i = 0; i < nbrItems; i++) {
            for (int ii = 0; ii < nbrSel; ii++)
               if (this.lbSelectedWaveFiles.Items[i].Equals(this.lbSelectedWaveFiles.SelectedItems[ii])) {
                  temp[j++] = i;
               }
         }

         // Removing from the highest index down keeps the lower indices valid; for example,
         // indices 1 and 3 are removed as 3, then 1.
         while (j > 0) {
            this.lbSelectedWaveFiles.Items.RemoveAt(temp[--j]);
         }


         // Re-number the items

         this.CurrentFileNbr = 1;

         // The values are copied out, the list is cleared, and the values are re-added with keys i
         // + 1.
         int cnt = this.lbSelectedWaveFiles.Items.Count;
         for (i = 0; i < cnt; i++) {

            // Get item (file nbr and file name)
            KeyValuePair<int, string> item = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[i];

            fileNbrs[i] = i + 1;
            Line[i] = item.Value;
            this.CurrentFileNbr++;
         }

         this.lbSelectedWaveFiles.Items.Clear();

         for (i = 0; i < cnt; i++) {
            this.lbSelectedWaveFiles.Items.Add(new KeyValuePair<int, string>(fileNbrs[i], Line[i]));
         }

         this.ClearStatusBoxes();
      }


      /// <summary>
      /// Swaps only the file paths, so each position keeps its number. For example, [1 - a, 2 - b]
      /// becomes [1 - b, 2 - a] when b moves up. With several items selected, only SelectedItem
      /// moves.
      /// </summary>
      private void btnMoveUp_Click(object sender, RoutedEventArgs e) {

         if (this.lbSelectedWaveFiles.SelectedItem == null) {
            MessageBox.Show("Select a selected wave file to move UP.");
            return;
         }

         int SelectedItemIndex = this.lbSelectedWaveFiles.Items.IndexOf(this.lbSelectedWaveFiles.SelectedItem);

         // The top entry has nothing above it, so it stays.
         if (SelectedItemIndex == 0) {
            return;
         }

         KeyValuePair<int, string> item1 = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[SelectedItemIndex];
         KeyValuePair<int, string> item2 = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[SelectedItemIndex - 1];

         this.lbSelectedWaveFiles.Items[SelectedItemIndex] = new KeyValuePair<int, string>(item1.Key, item2.Value);
         this.lbSelectedWaveFiles.Items[SelectedItemIndex - 1] = new KeyValuePair<int, string>(item2.Key, item1.Value);

         // The selection follows the moved file, so repeated clicks keep moving it.
         this.lbSelectedWaveFiles.SelectedIndex = SelectedItemIndex - 1;
      }

      /// <summary>
      /// Mirrors btnMoveUp_Click, swapping the paths with the entry below.
      /// </summary>
      private void btnMoveDown_Click(object sender, RoutedEventArgs e) {

         if (this.lbSelectedWaveFiles.SelectedItem == null) {
            MessageBox.Show("Select a selected wave file to move DOWN.");
            return;
         }

         int SelectedItemIndex = this.lbSelectedWaveFiles.Items.IndexOf(this.lbSelectedWaveFiles.SelectedItem);

         // The last entry has nothing below it.
         if ((SelectedItemIndex + 1) >= this.lbSelectedWaveFiles.Items.Count) {
            return;
         }

         KeyValuePair<int, string> item1 = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[SelectedItemIndex];
         KeyValuePair<int, string> item2 = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[SelectedItemIndex + 1];

         this.lbSelectedWaveFiles.Items[SelectedItemIndex] = new KeyValuePair<int, string>(item1.Key, item2.Value);
         this.lbSelectedWaveFiles.Items[SelectedItemIndex + 1] = new KeyValuePair<int, string>(item2.Key, item1.Value);

         this.lbSelectedWaveFiles.SelectedIndex = SelectedItemIndex + 1;
      }


      #endregion

      #region Final Steps - Copy and Exit

      /// <summary>
      /// After a confirmation, removes old WF*.wav copies, copies each entry to WF&lt;key&gt;.wav,
      /// and logs each successful copy to WaveFileList.txt.
      /// </summary>
      private void btnStartCopy_Click(object sender, RoutedEventArgs e) {
         this.ClearStatusBoxes();

         if (this.lbSelectedWaveFiles.Items.Count == 0) {
            MessageBox.Show("No wave files selected.");
            return;
         }

         MessageBoxResult result = MessageBox.Show("This action will delete all existing\n" +
                                     "Wave files (WF*.wav) in the destination folder.\n" +
                                     "Do you wish to continue?", "", MessageBoxButton.YesNo);

         if (result == MessageBoxResult.No)
            return;

         // Delete existing WF*.wav files

         if (Directory.Exists(this.tbDestinationFolder.Text)) {
            // Only files matching WF*.wav are removed; other files in the folder are left alone.
            string[] fileEntries = Directory.GetFiles(this.tbDestinationFolder.Text, "WF*.wav");

            foreach (string fileName in fileEntries) {

               // Need to delete the read-only attribute

               File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.ReadOnly);


               // Try to delete the file

               try {
                  // A failed delete is reported, and the loop goes on to the next file.
                  File.Delete(fileName);
               }
               catch (Exception exc) {
                  MessageBox.Show(exc.Message, "File Delete Error");
               }

            }
         }
         else {
            Directory.CreateDirectory(this.tbDestinationFolder.Text);
         }


         // Copy selected files to destination

         string savedWaveFileName = this.tbDestinationFolder.Text + "WaveFileList.txt";

         // This StreamWriter constructor overwrites any existing WaveFileList.txt.
         StreamWriter sw = new StreamWriter(savedWaveFileName);

         for (int i = 0; i < this.lbSelectedWaveFiles.Items.Count; i++) {

            // Get list item
            KeyValuePair<int, string> item = (KeyValuePair<int, string>) this.lbSelectedWaveFiles.Items[i];

            // The value always starts with " - ", so the index is 0 and Substring(3) gives the
            // full path, even if the path itself contains " - ".
            var separatorIndex = item.Value.IndexOf(" - ");
            var sourceFileName = item.Value.Substring(separatorIndex + 3);
            // For example, key 7 gives "WF7.wav".
            var destFileName = "WF" + item.Key + ".wav";


            // Copy file

            try {
               // Overwrite is true, so a WF file that was not deleted is replaced.
               File.Copy(sourceFileName, this.tbDestinationFolder.Text + destFileName, true);
            }
            catch (Exception exc) {
               MessageBox.Show(exc.Message, "File Copy Error");
               // A failed copy is left out of the list file.
               continue;
            }

            // The key runs straight into the value, giving a line like "7 - C:\src\a.wav =>
            // C:\dst\WF7.wav".
            sw.WriteLine(item.Key + item.Value + " => " + this.tbDestinationFolder.Text + destFileName);
         } // End of for() loop

         // Close list file

         sw.Close();

         // Set status

         this.tbCopyStatus.Text = "Copy Complete";
         // The status is set even if some copies failed and were skipped.
         this.tbCreateFileStatus.Text = "Created:  " + savedWaveFileName;
      }

      // Close MainWindow and exit application        
      private void btnExit_Click(object sender, RoutedEventArgs e) {
         // Closing the window ends the application.
         Close();
      }

      #endregion

   }  // End of MainWindow class
} // End of WaveFileMgr namespace
