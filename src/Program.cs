/*
 * Converts a Word document to PDF and writes the PDF next to it. GetCommands builds an ordered
 * list of mail-merge group commands from a payslip DataSet, and shares no state with Main. Its
 * first entry is the EmployeePayslip group. Each later entry pairs a child table name with a
 * filter that ties the child rows to the current EmployeePayslip row through a
 * %EmployeePayslip.Column% placeholder.
 */
using System;
using System.Collections;
using System.Data;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocToPDFConverter;
using Syncfusion.Pdf;
using System.IO;
using System.Data.SqlClient;

namespace DocIO_MergeDocument
{
    class Program
    {
        static void Main(string[] args)
        {
            // The document is the first command-line argument; without one, the fixed path is opened.
            string path = args.Length > 0 ? args[0] : @"C:\dev\temp\syncfusion\GenerateWord_Console\Data\DocIO_Result-definitiv.docx";
            WordDocument document = new WordDocument(path);

            //Create an instance of DocToPDF converter
            DocToPDFConverter converter = new DocToPDFConverter();

            //Convert the Word document to PDF document
            PdfDocument pdfDocument = converter.ConvertToPDF(document);

            //Save the PDF document to a memory stream
            MemoryStream ms = new MemoryStream();
            // The PDF is buffered in memory first, then copied to the file below.
            pdfDocument.Save(ms);

            // Save leaves the position at the end of the stream, and CopyTo reads from the current
            // position, so without this reset an empty PDF file would be written.
            ms.Position = 0; //return to start of stream

            //Write the PDF beside the document, of the same name with the extension .pdf
            using (FileStream pdfFile = File.Create(Path.ChangeExtension(path, ".pdf")))
                ms.CopyTo(pdfFile);
        }

        /// <summary>
        /// Needs every one of the nine named tables, each child table with at least one parent
        /// relation; a missing table or relation makes the indexing below throw. Only the first
        /// relation, and only its first column pair, is used, so a composite key is matched on one
        /// column alone.
        /// </summary>
        public static ArrayList GetCommands(DataSet ds)
        {
            ArrayList arrayList = new ArrayList();
            // The EmployeePayslip entry is added before its children, and its filter string is
            // left empty.
            DictionaryEntry objDataEntry = new DictionaryEntry("EmployeePayslip", string.Empty);
            arrayList.Add(objDataEntry);

            DataTable leaveTable = ds.Tables["LeaveEntitlements"];
            // For example, if LeaveEntitlements.EmpId is linked to EmployeePayslip.Id, this gives
            // "EmpId = %EmployeePayslip.Id%". The same pattern is repeated for each child table
            // that follows.
            string sLeaveChild = leaveTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + leaveTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("LeaveEntitlements", sLeaveChild);
            arrayList.Add(objDataEntry);

            DataTable paySplitsTable = ds.Tables["Paysplits"];
            string sPaySplitChild = paySplitsTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + paySplitsTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Paysplits", sPaySplitChild);
            arrayList.Add(objDataEntry);

            DataTable paymentTable = ds.Tables["Payments"];
            string sPaymentChild = paymentTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + paymentTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Payments", sPaymentChild);
            arrayList.Add(objDataEntry);

            DataTable deductionsTable = ds.Tables["Deductions"];
            string sDeductionsChild = deductionsTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + deductionsTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Deductions", sDeductionsChild);
            arrayList.Add(objDataEntry);

            DataTable leaveTakenTable = ds.Tables["Leaves"];
            string sLeaveTakenChild = leaveTakenTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + leaveTakenTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Leaves", sLeaveTakenChild);
            arrayList.Add(objDataEntry);

            DataTable superTable = ds.Tables["Supers"];
            string sSuperChild = superTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + superTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Supers", sSuperChild);
            arrayList.Add(objDataEntry);

            DataTable accrualTable = ds.Tables["Accruals"];
            string sAccrualChild = accrualTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + accrualTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Accruals", sAccrualChild);
            arrayList.Add(objDataEntry);

            DataTable taxTable = ds.Tables["Taxes"];
            string sTaxChild = taxTable.ParentRelations[0].ChildColumns[0].ColumnName + " = %EmployeePayslip." + taxTable.ParentRelations[0].ParentColumns[0].ColumnName + "%";
            objDataEntry = new DictionaryEntry("Taxes", sTaxChild);
            arrayList.Add(objDataEntry);
            // Entries come back in the order they were added: the parent first, then the eight
            // children.
            return arrayList;
        }
    }
}
