/*
 * Reads a semicolon-delimited text file line by line and turns each line into an AlcoholType. The
 * first field becomes Code and the second becomes TypeName.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic.FileIO;

namespace CalvaRa.Core.Logic
{

    public static class AlcTypesReader
    {
        /// <summary>Метод чтения документов из csv-файла.</summary>
        public static List<Model.AlcoholType> Read(string fileName)
        {
            var result = new List<Model.AlcoholType>();
            using (var tfp = new TextFieldParser(fileName))
            {
                tfp.TextFieldType = FieldType.Delimited;
                tfp.SetDelimiters(";");

                while (!tfp.EndOfData)
                {
                    // Every data line becomes an item, including a first line if it holds headers.
                    // A line with fewer than two fields throws at fields[1], and any fields after
                    // the second are ignored.
                    string[] fields = tfp.ReadFields();
                    var alcType = new Model.AlcoholType
                                      {
                                          Code = fields[0],
                                          TypeName = fields[1]
                                      };
                    result.Add(alcType);
                }
            }
            return result;
        }
    }
}
