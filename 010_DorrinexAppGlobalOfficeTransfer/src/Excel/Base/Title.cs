using System;

namespace Dorrinex.App.Global.Office.Transfer.Excel.Base
{
  public class Title
  {
    public string Title1 { get; set; }
    public string Title2 { get; set; }
    public string Plan { get; set; }
    public string Period { get; set; }
    public string District { get; set; }
    public string ClientNumber { get; set; }
    public string ClientName { get; set; }
    public string Year { get; set; }

    public bool LegacyHead { get; set; }

    /// <summary>
    /// Index 5 falls to the default case, so the fifth legacy row is empty.
    /// </summary>
    public int RowCount => LegacyHead ? 5 : 0;

    public string GetTitle(int index)
    {
      var r = string.Empty;

      switch (index)
      {
        case 1:
          // Plan is appended unless it is empty or exactly "Originalplan".
          if (!string.IsNullOrEmpty(Plan) && 
            !Plan.Equals("Originalplan"))
          {
            r = Title1 + " - " + Plan;
          }
          else
          {
            r = Title1;
          }
          break;
          
        case 2:
        {
          r = !string.IsNullOrEmpty(Title2) ? 
            Title2 + " / KOST " + District :
            "KOST " + District;

          break;
        }
        case 3:
          if (!string.IsNullOrEmpty(Period))
          {
            r = "per " + Period;
          }
          break;
        case 4:
          r = "für " + ClientNumber + " " + ClientName;
          break;
        default:
          r = string.Empty;
          break;
      }

      return r;
    }
  }
}
