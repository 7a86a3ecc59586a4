using System;

namespace Fendatra
{
   public static class FendatraDate
   {
      /// <summary>
      /// Retourne les dates de debut et fin de la series du jours
      /// </summary>
      /// <param name="firstdayofweek"></param>
      /// <returns></returns>
      public static string GetFirstDayOfWeek(DateTime firstdayofweek)
      {
         string str;

         int offset = 0;
         // Sunday maps to 6 so that it belongs to the week before: a Sunday goes back six days to
         // its Monday.
         offset = (int)firstdayofweek.DayOfWeek - 1;
         if (offset == -1)
            offset = 6;

         firstdayofweek = firstdayofweek.Date.AddDays(-offset);
         str = " Du " + firstdayofweek.Date.ToString("dddd dd MMMM");
         str += " au " + firstdayofweek.Date.AddDays(5).ToString("dddd dd MMMM");
         return str;
      }
      /// <summary>
      /// The string must be dd/MM/yyyy. If it does not parse, the result is a year after the
      /// current moment.
      /// </summary>
      public static DateTime AddOneYearToStringDate(string str)
      {
         DateTime date = DateTime.Now;
         try
         {
            date = DateTime.ParseExact(str, "dd/MM/yyyy", null);
         }
         catch
         {
            // On ne s'affole pas. En cas d'erreur, on utilise l'heure courante du moment
         }
         date = date.AddYears(1);
         return date;
      }


   }


}
