/*
 * Reads Navireo product data and stock straight from SQL Server with Dapper, opening a new
 * connection for each call. Get pages through products of the importable types that are not
 * blocked, taking either one exact id or the ids above a given one. Each product is joined with
 * its additional barcodes, its producer, the producer's main address and its group. Because the
 * barcode join comes after paging, one product can appear as several rows, one per barcode, and
 * the caller groups them back into one. GetProductStock returns per-warehouse stock rows for a
 * list of product ids.
 */
using System.Data;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;

public class ProductDbService : IProductDbService
{
    public async Task<List<ProductWithAdditionalBarcodeDbModel>> Get(string connectionString, int skip, int take, int? importFromProductId, int? importExactProductId)
    {
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Paging sits in the inner select, so skip and take count products, not joined rows; for
        // example, take 50 can return more than 50 rows when products have several barcodes. Mass
        // is multiplied by 1000 with null read as 0, and the unit is lowercased with null read as
        // an empty string.
        string query =
            """
                          select product.tw_id
                                ,product.tw_Symbol
                                ,product.tw_Nazwa
                                ,product.tw_PodstKodKresk
                                ,barcode.kk_Kod
                                ,product.tw_Opis
                                ,producer.kh_Symbol
                                ,address.adr_NazwaPelna
                                ,isnull(product.tw_Masa, 0) * 1000 tw_Masa
                                ,LOWER(isnull(product.tw_JednMiary, '')) tw_JednMiary
                                ,category.grt_Id
                                ,category.grt_Nazwa
                          from (select * from dbo.tw__Towar product
                                /**where**/
                                order by product.tw_Id
                                offset @skip rows
                                fetch next @take rows only) product
                          left join dbo.tw_KodKreskowy barcode on product.tw_Id = barcode.kk_IdTowar
                          left join dbo.kh__Kontrahent producer on product.tw_IdProducenta = producer.kh_Id
                          left join [dbo].[adr__Ewid] address on product.tw_IdProducenta = address.adr_IdObiektu and address.adr_TypAdresu = @addressType
                          left join dbo.sl_GrupaTw category on product.tw_IdGrupa = category.grt_Id
                          order by product.tw_Id 
                    """;

        SqlBuilder builder = new();
        var template = builder.AddTemplate(query, new { skip, take, addressType = NavireoAddressType.Main });

        // Dapper expands @productTypes into the list of product types returned by
        // GetProductTypesToImport.
        builder.Where("product.tw_Rodzaj in @productTypes", new { productTypes = GetProductTypesToImport() });
        builder.Where("product.tw_Zablokowany = 0");

        if (importExactProductId.HasValue)
        {
            builder.Where("product.tw_Id = @productId", new { productId = importExactProductId.Value });
        }
        else
        {
            // Incremental import takes only the ids above the last imported one. If
            // importExactProductId and importFromProductId are both null, .Value throws
            // InvalidOperationException.
            builder.Where("product.tw_Id > @productId", new { productId = importFromProductId!.Value });
        }

        var dbProducts = await connection.QueryAsync<ProductWithAdditionalBarcodeDbModel>(template.RawSql, template.Parameters);

        await connection.CloseAsync();

        return dbProducts.ToList();
    }

    public async Task<List<ProductStockModel>> GetProductStock(string connectionString, List<int> productsIds)
    {
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        var stocks = await connection.QueryAsync<ProductStockModel>("""
                                          select stock.st_Stan,
                                          stock.st_TowId,
                                          warehouse.mag_Symbol
                                          from [dbo].[tw_Stan] stock
                                          join [sl_Magazyn] warehouse on stock.st_MagId = warehouse.mag_Id
                                          where stock.st_TowId in @productsIds
                                    """, new { productsIds });

        await connection.CloseAsync();

        return stocks.ToList();
    }

    public List<NavireoProductType> GetProductTypesToImport()
    {
        return
        [
            NavireoProductType.Product,
            NavireoProductType.Bundle
        ];
    }
}
