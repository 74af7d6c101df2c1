/*
 * Keeps reusable objects in a BlockingCollection over a producer-consumer container, which is a
 * FIFO ConcurrentQueue by default. When Get finds nothing within its timeout, it builds a new
 * object with the generator delegate. Callers take objects with Get and hand them back with
 * Return. Return can refuse an object once the bound is reached, leaving it with the caller.
 * Clear, which Dispose also runs, drains the pool and disposes each item that implements
 * IDisposable.
 */
using System;
using System.Collections.Concurrent;
using SysaLix.Log;

namespace SysaLix.EVSCore.Common
{
    /// <summary>
    /// 对象池（线程安全）
    /// </summary>
    /// <typeparam name="T">对象池中存储的对象类型</typeparam>
    public class ObjectPool<T> : IDisposable
    {
        readonly BlockingCollection<T> _objectCollection;
        readonly Func<T> _generator;

        /// <summary>
        /// 对象池构造函数
        /// </summary>
        /// <param name="generator">对象池为空时对象构造委托</param>
        public ObjectPool(Func<T> generator)
            : this(generator, new ConcurrentQueue<T>())
        {
        }

        /// <summary>
        /// 对象池构造函数
        /// </summary>
        /// <param name="generator">对象池为空时对象构造委托</param>
        /// <param name="boundedCapacity">对象池最大缓存大小</param>
        public ObjectPool(Func<T> generator, int boundedCapacity)
            : this(generator, new ConcurrentQueue<T>(), boundedCapacity)
        {
        }

        /// <summary>
        /// 对象池构造函数
        /// </summary>
        /// <param name="generator">对象池为空时对象构造委托</param>
        /// <param name="collection"> 线程安全的存储容器</param>
        /// <param name="boundedCapacity">对象池最大缓存大小</param>
        public ObjectPool(Func<T> generator, IProducerConsumerCollection<T> collection, int boundedCapacity = -1)
        {
            if (generator == null)
                throw new ArgumentNullException(@"generator");
            _generator = generator;

            // -1 means unbounded and is mapped to int.MaxValue. Any other value goes to
            // BlockingCollection, which rejects values below 1.
            var capacity = boundedCapacity == -1 ? int.MaxValue : boundedCapacity;
            _objectCollection = new BlockingCollection<T>(collection, capacity);
        }

        /// <summary>
        /// 归还对象
        /// </summary>
        /// <param name="item">需要归还的对象</param>
        /// <param name="millisecondsTimeout">等待毫秒数</param>
        /// <returns></returns>
        public bool Return(T item, int millisecondsTimeout = 0)
        {
            // With the default timeout of 0, a full pool refuses the item at once and returns
            // false.
            return _objectCollection.TryAdd(item, millisecondsTimeout);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="item">获取的对象</param>
        /// <param name="millisecondsTimeout">等待毫秒数</param>
        /// <returns>操作是否成功</returns>
        public bool Get(out T item, int millisecondsTimeout = 0)
        {
            // Waits up to millisecondsTimeout for a pooled item. The generator is called only when
            // none arrives, and a null from it makes Get return false.
            if (_objectCollection.TryTake(out item, millisecondsTimeout))
                return true;

            item = _generator();
            LoggerHelper.Debug("获取对象时对象池为空，自动创建对象" + item + "，" + (item != null ? "成功" : "失败"));
            return item != null;
        }

        /// <summary>
        /// 清空对象池
        /// </summary>
        public void Clear()
        {
            if (_objectCollection == null)
                return;
            while (true)
            {
                T item;
                if (!_objectCollection.TryTake(out item))
                    break;
                (item as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// 释放对象池使用的资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象池使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; every call simply drains and disposes the
            // pooled items.
            Clear();
        }
    }
}
