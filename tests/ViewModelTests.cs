/*
 * Tests the configuration and open-dialog view models: names are edited through a current-item
 * setter, and choosing a folder fills the file list from .stg files written with shared test data.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using dcch30_gost5_5_2007.Code;
using Xunit;
using static dcch30_gost5_5_2007.Tests.TestData;

namespace dcch30_gost5_5_2007.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void ConfigAddsAndRemovesCustomersAndPlacesIgnoringEmptyAndDuplicateNames()
        {
            // Both lists start with "А", so adding it again exercises the duplicate check.
            var vm = new ConfigViewModel(null, null, new Settings(),
                new ObservableCollection<string> { "А" }, new ObservableCollection<string> { "А" });
            CheckList(vm.Customers, x => vm.CurrentCustomer = x, vm.AddCustomer, vm.RemoveCustomer);
            CheckList(vm.Places, x => vm.CurrentPlace = x, vm.AddPlace, vm.RemovePlace);
        }

        /// <summary>
        /// Drives one list through its current-item setter: null, empty and existing names must not
        /// be added, and removing an absent or empty name must leave the list unchanged.
        /// </summary>
        private static void CheckList(ObservableCollection<string> list, Action<string> setCurrent, Action add, Action remove)
        {
            foreach (var name in new[] { null, "", "А" })
            {
                setCurrent(name);
                add();
            }
            Assert.Equal(new[] { "А" }, list);
            setCurrent("Б");
            add();
            Assert.Equal(new[] { "А", "Б" }, list);
            // Removes "Б", the current item, so the list is back to its seed.
            remove();
            setCurrent("В");
            remove();
            setCurrent("");
            remove();
            Assert.Equal(new[] { "А" }, list);
        }

        [Fact]
        public void OpenDialogListsStgFilesOfTheChosenFolderWithSampleAndDate()
        {
            var folder = NewFolder();
            WriteStg(Path.Combine(folder, "a.stg"), "Скважина 3", new[] { P("Метан", 1, 1) });
            File.WriteAllText(Path.Combine(folder, "b.txt"), "");

            // Path starts at a different empty folder, so the later match shows that choosing a
            // directory replaces it.
            var vm = new OpenDialogViewModel { Path = NewFolder() };
            Assert.Empty(vm.FileSource);
            vm.SelectedDir = new DirInfo(new DirectoryInfo(folder), false);

            Assert.Equal(folder, vm.Path);
            var item = Assert.Single(vm.FileSource);
            Assert.Equal("a.stg", item.Name);
            Assert.Equal("Скважина 3", item.Proba);
            // The stored analysis time is expected back as local time.
            Assert.Equal(AnalysisDate.ToLocalTime(), item.Date);
            Assert.NotNull(item.File);

            vm.Cancel();
            Assert.False(vm.isOpen);
            vm.Open();
            Assert.True(vm.isOpen);
        }
    }
}
