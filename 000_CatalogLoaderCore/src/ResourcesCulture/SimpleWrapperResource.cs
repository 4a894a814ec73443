/*
 * Supplies fixed Russian texts for the simple price list importer and its toolbar images.
 */
using System.Drawing;

namespace CatalogLoaderCommon.ResourcesCulture.SimpleWrapperResources
{
    /// <summary>
    /// The texts of the simple price list importer.
    /// </summary>
    public static class SimpleWrapperResource
    {
        /// <summary>
        /// Column labels, one for each product field the importer maps.
        /// </summary>
        public static string Article => "Артикул";
        public static string ProductName => "Наименование товара";
        public static string Price => "Цена";
        public static string Description => "Описание";
        public static string Quantity => "Количество";
        public static string Manufacturer => "Производитель";
        public static string Image => "Изображение";
        public static string Url => "Ссылка на товар";
        public static string Error => "Импорт завершился с ошибкой";
        /// <summary>
        /// Concerns the rule SimpleImporter keeps: a row is taken only with a name, or with an
        /// article when prices are being updated.
        /// </summary>
        public static string ProductNameIsEmpty => "Выберите колонку с наименованием товара (для обновления цен: колонки артикула и цены)";
        public static string ExportTemplateIsEmpty => "Шаблон импорта пуст: откройте файл и выберите атрибуты колонок";
    }
}

namespace CatalogLoaderCommon.ResourcesCulture
{
    /// <summary>
    /// The importer's toolbar images: blank placeholders.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Each read builds a new 16×16 bitmap, so two reads never return the same object.
        /// </summary>
        public static Bitmap folder => new Bitmap(16, 16);
        public static Bitmap disk_blue => new Bitmap(16, 16);
        public static Bitmap disk_blue_window => new Bitmap(16, 16);
        public static Bitmap document_dirty => new Bitmap(16, 16);
        public static Bitmap media_fast_forward => new Bitmap(16, 16);
        public static Bitmap document_new => new Bitmap(16, 16);
        public static Bitmap edit => new Bitmap(16, 16);
    }
}
