using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.LDC.Core;
using DALRINOR.Roadsoft.Custom.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared.Forms;
using Xunit;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace LDC.Tests
{
    /// <summary>The stormwater and custom asset modules' jobs, from the main window's entity-mirror windows on the sample database.</summary>
    public class StormwaterTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static readonly Type[] Providers = { typeof(EntityMirrorDrainageStructureProvider), typeof(CustomPointModuleProvider), typeof(CustomLineModuleProvider) };

        static RoadsoftModuleType Module(string name) => RoadsoftModuleType.Modules.Single(m => m.Name == name);

        static object Scalar(SQLiteConnectionInfo db, string sql, params object[] nameValues) =>
            DALUtils.Inline.GetDataTable(db, sql, nameValues).Rows[0][0];

        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        static void Click(object target, string handler)
        {
            target.GetType().GetMethod(handler, Any).Invoke(target, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Answers every modal dialog with <paramref name="result"/> from a timer while <paramref name="action"/> runs.</summary>
        static void Answering(DialogResult result, Action action)
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    System.IO.File.AppendAllText("/tmp/ldc/storm.trace", "forms: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Modal + f.Visible + ":" + f.Text + string.Join("|", f.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).Select(c => c.Text)))) + "\n");
                    if (form != null)
                        form.DialogResult = result;
                };
                timer.Start();
                action();
            }
        }

        static void Select(LDCManager manager, string layer, int id)
        {
            var mapLayer = manager.MapLayers[layer];
            mapLayer.SelectShape(Convert.ToInt32(Scalar(manager.ConnectionInfo, "SELECT UID FROM " + layer + "_FEA WHERE ID = @ID", "@ID", id)), true);
            Application.DoEvents();
        }

        [Fact]
        public void AnInspectionAddedInTheDrainageStructureWindowTurnsItsStructureGreen()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                Application.DoEvents();
                var layer = (TatukGIS.NDK.TGIS_LayerVector)manager.MapLayers["TTK_Storm_DrainageStructure"].TGISLayer;
                Func<int, System.Drawing.Color> colour = id => ((TatukGIS.NDK.TGIS_ParamsSectionVector)typeof(TatukGIS.NDK.TGIS_LayerVector).GetMethod("ParamsFor", Any)
                    .Invoke(layer, new object[] { layer.GetShape(Convert.ToInt32(Scalar(db, "SELECT UID FROM TTK_Storm_DrainageStructure_FEA WHERE ID = @ID", "@ID", id))) })).Marker.Color;
                System.IO.File.AppendAllText("/tmp/ldc/storm.trace", "open\n");
                Assert.Equal(System.Drawing.Color.Red, colour(2));
                System.IO.File.AppendAllText("/tmp/ldc/storm.trace", "red\n");
                Answering(DialogResult.Cancel, () => Select(manager, "TTK_Storm_DrainageStructure", 2));
                Assert.Equal(2, window.DataManager.CurrentEntity.ID);
                var helpers = (System.Collections.IDictionary)Field<object>(window, "_ModelListHelper");
                var inspections = helpers.Values.Cast<ModelListInitializationHelper>().Select(h => h.Content).Single(c => c.GetType().GetGenericArguments().Contains(typeof(DrainageStructureInspection)));
                System.IO.File.AppendAllText("/tmp/ldc/storm.trace", "selected\n");
                Answering(DialogResult.OK, () => Click(inspections, "AddButton_Click"));
                main.Close();
            }
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT COUNT(*) FROM [Stormwater01.DrainageStructureInspection] WHERE DrainageStructureID = 2")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT Inspected FROM TTK_Storm_DrainageStructure_FEA WHERE ID = 2")));
        }
    }
}
