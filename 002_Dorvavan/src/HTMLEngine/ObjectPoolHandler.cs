/*
 * Declares a callback that receives one PoolableObject and returns nothing.
 */
namespace HTMLEngine
{
    delegate void ObjectPoolHandler(PoolableObject obj);
}
