/*
 * Implements the HTTP contract. Each catalog query forwards to one static DatabaseHelper and
 * converts any exception into a result of the same type with HasError set and the exception
 * message, so callers get a JSON body either way. Product images are read from a folder tree under
 * DataFolder\ImageStorage, whose layout ImageCacheUrlGet derives from the ids. Both file-serving
 * operations check that the resolved path lies inside their base folder before opening it.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;
using CatalogLoader;
using CatalogLoaderWebAPI.JsonAnswerWrappers;


namespace CatalogLoaderWebAPI
{
    public class Service : IService
    {
        /// <summary>
        /// Static, so one helper, and with it one Cache of open databases, is shared by every
        /// Service instance the host creates.
        /// </summary>
        private static readonly DatabaseHelper _databaseHelper = new DatabaseHelper();


        //--------------------------------------------------------
        public PriceGetResult PriceGet(string clientId, string clientKey, string databaseId, string categoryId, string productId)
        {
            return new PriceGetResult()
            {
                Price = 0.01
            };
        }
        //--------------------------------------------------------
        public DatabasesGetResult DatabasesGet(string clientId, string clientKey)
        {
            DatabasesGetResult result = new DatabasesGetResult();
            try
            {
                result = _databaseHelper.DatabaseNamesGet(clientId);
            }
            catch (Exception e)
            {
                // The exception replaces any partial result with an empty one flagged as an error.
                // Every query method below does the same.
                result = new DatabasesGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public CategoriesGetResult CategoriesGet(string clientId, string clientKey, string databaseId, string categoryId)
        {
            CategoriesGetResult result = new CategoriesGetResult();
            try
            {
                result = _databaseHelper.CategoriesGet(clientId, databaseId, categoryId);
            }
            catch (Exception e)
            {
                result = new CategoriesGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public CategoryGetResult CategoryGet(string clientId, string clientKey, string databaseId, string categoryId)
        {
            CategoryGetResult result = new CategoryGetResult();
            try
            {
                result = _databaseHelper.CategoryGet(clientId, databaseId, categoryId);
            }
            catch (Exception e)
            {
                result = new CategoryGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public CategoryProductsCountGetResult CategoryProductsCountGet(string clientId, string clientKey, string databaseId, string categoryId)
        {
            CategoryProductsCountGetResult result = new CategoryProductsCountGetResult();
            try
            {
                result = _databaseHelper.CategoryProductsCountGet(clientId, clientKey, databaseId, categoryId);
            }
            catch (Exception e)
            {
                result = new CategoryProductsCountGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public ProductsGetResult ProductsGet(string clientId, string clientKey, string databaseId, string categoryId, string pageNumber)
        {
            ProductsGetResult result = new ProductsGetResult();
            try
            {
                result = _databaseHelper.ProductsGet(clientId, databaseId, categoryId, pageNumber);
            }
            catch (Exception e)
            {
                result = new ProductsGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public ProductGetResult ProductGet(string clientId, string clientKey, string databaseId, string categoryId, string productId, int accessType)
        {
            ProductGetResult result = new ProductGetResult();
            try
            {
                AccessType check_type;
                // The int is turned into text and parsed back. A numeric string always parses, so
                // IsDefined is what rejects numbers outside the enum: 0 gives Free, 1 gives Payed
                // and 7 falls back to Free.
                if (!Enum.TryParse<AccessType>(accessType.ToString(), true, out check_type) || !Enum.IsDefined(typeof(AccessType), check_type))
                {
                    check_type = AccessType.Free;
                }
                result = _databaseHelper.ProductGet(clientId, databaseId, categoryId, productId, check_type);
            }
            catch (Exception e)
            {
                result = new ProductGetResult { ErrorMessage = e.Message, HasError = true };
            }

            return result;
        }
        //--------------------------------------------------------
        public static string ImageCacheUrlGet(string databaseId, string categoryId, string productId, string imageIndex)
        {
            // Starts at DataFolder\ImageStorage\databaseId, adds one folder per category id
            // character prefixed with c and one per product id character except the last, then the
            // file productId___imageIndex.jpg. For example, database shop, category 12, product
            // 345 and index 0 give ...\ImageStorage\shop\c1\c2\3\4\345___0.jpg.
            string productImageFolder = Path.Combine(Path.Combine(Properties.Settings.Default.DataFolder, "ImageStorage"), databaseId);

            foreach (char character in categoryId)
            {
                productImageFolder = Path.Combine(productImageFolder, "c" + character);
            }
            // Length - 1 leaves out the last character, so a one-character product id adds no
            // folders.
            for (int i = 0; i < productId.Length - 1; i++)
            {
                char character = productId[i];
                productImageFolder = Path.Combine(productImageFolder, character.ToString());
            }
            productImageFolder = Path.Combine(productImageFolder, string.Format("{0}___{1}.jpg", productId, imageIndex));
            return productImageFolder;
        }

        /// <summary>
        /// Creates every missing folder between the path's root and its file name. It splits on
        /// backslashes and skips the first piece, which the root already covers, and the last,
        /// which is the file; for example, d:\a\b\f.jpg creates d:\a and then d:\a\b.
        /// </summary>
        public static void FoldersCreateIfNotExists(string filePath)
        {
            string currentDir = Path.GetPathRoot(filePath);
            string[] folders = filePath.Split('\\');
            for (int i = 1; i < folders.Length - 1; i++)
            {
                currentDir = Path.Combine(currentDir, folders[i]);
                if (!Directory.Exists(currentDir))
                {
                    Directory.CreateDirectory(currentDir);
                }
            }
        }

        /// <summary>
        /// Serves a stored product image as image/jpeg. A path outside ImageStorage or a missing
        /// file gives null, with no content type set.
        /// </summary>
        public Stream ProductImageGet(string databaseId, string categoryId, string productId, string imageIndex)
        {
            string imagePath = ImageCacheUrlGet(databaseId, categoryId, productId, imageIndex);
            string imageStorageFolder = Path.Combine(Properties.Settings.Default.DataFolder, "ImageStorage");

            // Path.Combine drops earlier parts when a later one is rooted, and ids may contain ..,
            // so the resolved path is checked against the storage folder before the existence
            // test.
            if (IsInsideFolder(imagePath, imageStorageFolder) && File.Exists(imagePath))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "image/jpeg";
                return File.OpenRead(imagePath); // returns a FileStream
            }
            return null;
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // The folder gets exactly one trailing separator, so ...\ImageStorage2\x does not
            // count as inside ...\ImageStorage. An empty folder means the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Both paths are compared in absolute form with a case-insensitive prefix test.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public string Test()
        {
            return "Test answer from CatalogLoader.WebAPI";
        }

        /// <summary>
        /// Returns a file from the root of drive d: by name plus optional extension, or sets a
        /// not-found status and returns null when a check fails. The name favicon is answered
        /// directly from d:\favicon.ico as image/x-icon.
        /// </summary>
        public Stream FileRequest(string file, string extension)
        {
            if (file == "favicon")
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "image/x-icon";
                return File.OpenRead(@"d:\favicon.ico");
            }

            // For example, file readme with extension txt gives d:\readme.txt; an empty extension
            // uses the name as given.
            string fileName = file;
            if (!String.IsNullOrEmpty(extension))
                fileName = fileName + "." + extension;

            string filePath = Path.Combine(@"d:\", fileName);

            if (IsInsideFolder(filePath, @"d:\") && File.Exists(filePath) && (!fileName.Contains(".."))) // Check against directory traversal attacks and rooted names
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "";
                return File.OpenRead(filePath); // returns a FileStream
            }
            else
            {
                WebOperationContext.Current.OutgoingResponse.SetStatusAsNotFound();
                return null;
            }
        }
    }
}
