using System.Windows;

namespace WaveFileMgr {

   /// <summary>
   /// Interaction logic for App.xaml
   /// </summary>
   public partial class App : Application {
   }
}
