/*
 * Tests the program's entry point and Program.GetCommands with xUnit. Main is run through
 * reflection, so its exceptions arrive wrapped in TargetInvocationException. The PDF that Main
 * writes is read back with PdfPig. GetCommands gets a DataSet built in memory: one payslip table
 * with eight related child tables.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using UglyToad.PdfPig;
using Xunit;

namespace DocIO_MergeDocument
{
    public class ProgramTests
    {
        static void RunMain(params string[] args)
        {
            // The args array is wrapped in an object array so that reflection passes it as Main's
            // single string[] parameter instead of spreading it.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void MainWritesThePdfBesideTheDocument()
        {
            // The test expects payslip.pdf in the same folder as the document, so the document is
            // copied into a fresh temp folder first.
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.Copy("Payslip.docx", Path.Combine(folder, "payslip.docx"));

            RunMain(Path.Combine(folder, "payslip.docx"));

            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(folder, "payslip.pdf")))
                Assert.Contains("Payslip for Jane Doe, net pay 4711.00", pdf.GetPage(1).Text);
        }

        [Fact]
        public void MainThrowsForAMissingDocumentOrTheFixedPathWithoutArgument()
        {
            TargetInvocationException missing = Assert.Throws<TargetInvocationException>(() => RunMain("missing.docx"));
            Assert.EndsWith("missing.docx", Assert.IsType<FileNotFoundException>(missing.InnerException).FileName);

            // With no argument, Main falls back to a fixed document path, and the test expects
            // that file to be absent.
            TargetInvocationException fixedPath = Assert.Throws<TargetInvocationException>(() => RunMain());
            Assert.EndsWith("DocIO_Result-definitiv.docx", Assert.IsType<FileNotFoundException>(fixedPath.InnerException).FileName);
        }

        static readonly string[] ChildTables = { "LeaveEntitlements", "Paysplits", "Payments", "Deductions", "Leaves", "Supers", "Accruals", "Taxes" };

        // Each child table is joined to its own payslip column, under another name than the child's.
        static DataSet PayslipData()
        {
            DataSet ds = new DataSet();
            DataTable payslip = ds.Tables.Add("EmployeePayslip");
            foreach (string name in ChildTables)
            {
                DataTable table = ds.Tables.Add(name);
                ds.Relations.Add(payslip.Columns.Add(name + "Key"), table.Columns.Add(name + "EmpId"));
            }
            return ds;
        }

        [Fact]
        public void GetCommandsFiltersEachTableByItsPayslipRelation()
        {
            // Entries are compared as key|value. The parent table comes first with an empty
            // filter, then each child in order, e.g. Taxes|TaxesEmpId =
            // %EmployeePayslip.TaxesKey%.
            string[] expected = new[] { "EmployeePayslip|" }.Concat(ChildTables.Select(name => name + "|" + name + "EmpId = %EmployeePayslip." + name + "Key%")).ToArray();

            ArrayList commands = Program.GetCommands(PayslipData());

            Assert.Equal(expected, commands.Cast<DictionaryEntry>().Select(entry => entry.Key + "|" + entry.Value));
        }

        [Fact]
        public void GetCommandsThrowsForAMissingTableOrRelation()
        {
            DataSet ds = PayslipData();
            ds.Relations.Remove(ds.Tables["Taxes"].ParentRelations[0]);
            Assert.Throws<IndexOutOfRangeException>(() => Program.GetCommands(ds));

            // The Taxes relation is still removed here. Renaming Supers also leaves no table named
            // Supers in the DataSet.
            ds.Tables["Supers"].TableName = "Super";
            Assert.Throws<NullReferenceException>(() => Program.GetCommands(ds));
        }
    }
}
