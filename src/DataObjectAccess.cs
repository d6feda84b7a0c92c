/*
 * Converts the rows of a DataTable into one of three typed report lists, picked by the integer
 * report type given to the constructor. Only the list for that type is built and the other two
 * stay null, so callers must use the getter that matches the type they passed.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace YellowFinRemoteManager
{
    class DataObjectAccess
    {
        List<DataObject1> m_report1;
        List<DataObject2> m_report2;
        List<DataObject3> m_report3;
        public DataObjectAccess(DataTable dt, int rtype)
        {
            // Any rtype other than 0, 1 or 2 builds nothing and leaves all three lists null.
            switch (rtype)
            {
                case 0:
                    m_report1 = new List<DataObject1>();
                    int iOutOfStock;
                    double dResult;
                    foreach (DataRow row in dt.Rows)
                    {

                        iOutOfStock = Convert.ToInt32(row[0]);
                        // The first column is scaled by 0.05, so a value of 40 is stored as 2.0.
                        dResult = (double)iOutOfStock * 0.05;
                        m_report1.Add(new DataObject1(dResult, Convert.ToInt32(row[1]), Convert.ToInt32(row[2])));
                    }
                    break;
                case 1:
                    m_report2 = new List<DataObject2>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Column 2 holds a tick count; unboxing it with a direct cast throws
                        // unless the cell holds a long.
                        DateTime date = new DateTime((long)dt.Rows[i][dt.Columns[2]]);
                        m_report2.Add(new DataObject2((string)dt.Rows[i][dt.Columns[0]], (Int32)dt.Rows[i][dt.Columns[1]], date, (Int32)dt.Rows[i][dt.Columns[3]]));
                    }
                    break;
                case 2:
                    m_report3 = new List<DataObject3>();
                    foreach (DataRow row in dt.Rows)
                    {
                        m_report3.Add(new DataObject3(Convert.ToInt32(row[0]), (DateTime)row[1], Convert.ToInt32(row[2]), Convert.ToInt32(row[3])));
                    }
                    break;
            }
        }
        public List<DataObject1> GetReport1()
        {
            return m_report1;
        }
        public List<DataObject2> GetReport2()
        {
            return m_report2;
        }
        public List<DataObject3> GetReport3()
        {
            return m_report3;
        }
    }
}
