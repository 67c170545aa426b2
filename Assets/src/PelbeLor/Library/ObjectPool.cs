using UnityEngine;
using System.Collections.Generic;
using System;

namespace PelbeLor.Library
{
    /// <summary>
    /// 오브젝트 풀
    /// </summary>
    public class ObjectPool<T>
    {
        /// <summary>
        /// 풀 리스트
        /// </summary>
        public List<T> m_objectPoolList;
        /// <summary>
        /// 오브젝트 생성 함수
        /// </summary>
        private Func<T> m_creator;
        /// <summary>
        /// 초기화 함수
        /// </summary>
        private Action<T> m_initilizer;
        /// <summary>
        /// 파괴 함수
        /// </summary>
        private Action<T> m_destroyer;
        /// <summary>
        /// 재사용 여부
        /// </summary>
        private Func<T, bool> m_reuser;
        /// <summary>
        /// initializeCount만큼 풀을 생성한다.
        /// </summary>
        /// <param name="CreateFunc"> 객체를 생성해 주는 함수</param>
        /// <param name="Reuser"> object를 다시 쓰는 조건문 </param>
        /// <param name="InitializeFunc"> 객체를 뽑아 냈을 때, 초기화 시켜주는 함수 </param>
        /// <param name="Destroyer"> 객체를 파괴시킬때 해제 하는 함수 </param>
        public ObjectPool(int initializeCount, Func<T, bool> Reuser, Func<T> CreateFunc, Action<T> InitializeFunc, Action<T> Destroyer)
        {
            // The list holds every object ever created, in use or not; the reuser callback alone
            // decides which are free.
            m_objectPoolList = new List<T>();
            m_creator = CreateFunc;
            m_initilizer = InitializeFunc;
            m_destroyer = Destroyer;
            m_reuser= Reuser;
            CreatePoolObject(initializeCount);
        }

        public void CreatePoolObject(int count)
        {
            for (int i = 0; i < count; i++)
            {
                createPoolObject();
            }
        }

        private T createPoolObject()
        {
            // Any created object joins the pool permanently, so the list only grows until Clear.
            var poolObject = m_creator();
            m_objectPoolList.Add(poolObject);
            return poolObject;
        }
        /// <summary>
        /// 미리 생성되어 있는 객체 중 하나를 받아온다.
        /// 가져온 객체는 초기화 된다.
        /// 풀에 있는 객체들이 모두 사용되었을때에는 새로운 객체를 생성하여 리턴한다.
        /// </summary>
        /// <returns></returns>
        public T PopObject()
        {
            // Scans in creation order and hands out the first object the reuser accepts, so the
            // cost is linear in pool size.
            foreach (var element in m_objectPoolList)
            {
                if(m_reuser(element))
                {
                    m_initilizer(element);
                    return element;
                }
            }
            // When nothing is reusable the pool grows by one instead of failing or blocking.
            var poolObject = createPoolObject();
            m_initilizer(poolObject);
            return poolObject;
        }
        /// <summary>
        /// 생성되어 있는 모든 객체들을 지운다.
        /// </summary>
        public void Clear()
        {
            // Every pooled object is destroyed, including ones still handed out, so callers must
            // not keep using them afterwards.
            foreach (var element in m_objectPoolList)
            {
                m_destroyer(element);
            }
            m_objectPoolList.Clear();
        }
    }
}
