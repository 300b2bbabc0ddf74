/*
 * Declares a class with only an empty constructor and no state.
 */
namespace RalnoVo
{
    class ImageColumn
    {
        public ImageColumn()
        {
            
        }
    }
}
