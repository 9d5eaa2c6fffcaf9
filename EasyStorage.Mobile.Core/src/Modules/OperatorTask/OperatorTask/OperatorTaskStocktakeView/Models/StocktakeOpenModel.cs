/*
 * Holds the stocktake process model to open, which is fixed when the object is created, plus an
 * optional location id that can be set later and is null until assigned.
 */
using System;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;

public class StocktakeOpenModel
{
    public StocktakeProcessModel StocktakeProcessModel { get; }
    public Guid? StocktakeOpenProvidedLocationId { get; set; }

    public StocktakeOpenModel(StocktakeProcessModel stocktakeProcessModel)
    {
        StocktakeProcessModel = stocktakeProcessModel;
    }
}
