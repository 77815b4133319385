/*
 * Turns a two-element JSON array of date strings into a DateRangeModel.
 */
using EvneZa.AdminApplication.Model;
using System;
using System.Text.Json.Nodes;

namespace EvneZa.AdminApplication.Extensions
{
    public static class DataCommon
    {
        /// <summary>
        /// {"DateArray":["2024-05-09 09:00:00", "2024-05-28 13:50:31"]}
        /// </summary>
        /// <param name="jsonNode"></param>
        /// <returns></returns>
        public static DateRangeModel GetDate(this JsonNode jsonNode)
        {
            DateRangeModel model = new DateRangeModel();
            JsonArray jsonArray = jsonNode as JsonArray;
            // A node that is not an array, or has fewer than two items, throws here;
            // DateTime.Parse reads the text using the current culture.
            model.StartDate = DateTime.Parse(jsonArray[0].ToString());
            model.EndDate = DateTime.Parse(jsonArray[1].ToString());
            return model;
        }
    }
}
