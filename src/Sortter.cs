/*
 * Sorts a list in place with a caller-supplied comparer, choosing the algorithm from the Algorithm
 * value. The comparer returns a positive number when the left item belongs after the right one.
 * Sort maps the value to a method and calls it once; a value with no case leaves the list
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数组或列表排序
/// name:算法名称——时间复杂度
/// 
/// mope:冒泡法——o(n2)
/// insertion insertion:插入法——o(n2)
/// merge:归并法
/// quick:快速排序法——o(nlogn)
/// selection: 选择排序 — o(n2)
/// shell: 希尔排序 — o(n1.5)
/// heap:堆排序算法
/// 
/// </summary>
public class Sortter {
	
	public enum Algorithm  // 算法排序
	{
		//Stable namely stable;unStable namely unstable;
		Stable_mopo,
		Stable_insertion,
		Stable_merge,
		unStable_quick,
		unStable_selection,
		unStable_shell,
		unStable_heap
	}
	
	// "T"是任何类型  "left "和" right "类型T,返回的结果大于0为"left>right"，小于0则为"left<right",等于0则为"left=right",排序是从左往右排
	public static void Sort<T>( List<T> list, System.Func<T,T,int> comparer, Algorithm algorithm = Algorithm.unStable_quick) // 选择默认算法
	{
		System.Action<List<T>, System.Func<T,T,int>> action = null;
		
		switch (algorithm) {
			case Algorithm.Stable_insertion :
			action = Sort_Insertion;    // 插入排序
			break;
			case Algorithm.Stable_merge:
			action = Sort_Merge;
			break;
			case Algorithm.Stable_mopo :
			action = Sort_Mopo;  //冒泡排序
			break;
			case Algorithm.unStable_heap :
			action = Sort_Heap;
			break;
			case Algorithm.unStable_quick:
			action = Sort_Quick; // 快速排序
			break;
			case Algorithm.unStable_selection:
			action = Sort_Selection;
			break;
			case Algorithm.unStable_shell:
			action = Sort_Shell;
			break;
			default:
			break;
		}
		
		if (action != null)
		{
			action(list, comparer);
		}
	}
	
	/// <summary>
	/// 冒泡排序
	/// </summary>
	static void Sort_Mopo<T>(List<T> list, System.Func<T,T,int> comparer)
	{
		int len = list.Count;
		bool exchange = true;
		// Each pass walks from the end toward index and swaps only strictly greater neighbours, so
		// the smallest remaining item ends at index and equal items keep their order. The loop
		// stops after a pass with no swap.
		for (int index = 0; index < len && exchange; index++) {
			exchange = false;
			for (int sec_index = len-1; sec_index > index; sec_index--) {
				if(comparer(list[sec_index-1], list[sec_index]) > 0)
				{
					exchange = true;
					
					T tmp = list[sec_index];
					list[sec_index] = list[sec_index-1];
					list[sec_index-1] = tmp;
				}
			}
		}
	}
	
	/// <summary>
	/// 插入排序--using binary search method to insert
	/// </summary>
	static void Sort_Insertion<T>(List<T> list , System.Func<T,T,int> comparer)
	{
		int len = list.Count;
		
		for (int index = 1; index < len; index ++) {
			T tmp = list[index];
			
			// Binary search over the sorted prefix; then the items from dest onward shift right by
			// one to open the slot.
			int dest = Insertion_seachIndex(list, 0, index - 1, tmp,comparer );
			for (int j = index ; j > dest; j--) {
				list[j] = list[j - 1];
			}
			
			list[dest] = tmp;
		}
	}
	
	static int Insertion_seachIndex<T>(List<T> list, int start, int end, T item,  System.Func<T,T,int> comparer)
	{
		// Ties go right, so an item lands after its equals and the sort stays stable. Example:
		// inserting 3 into 1, 3, 5 searches 0..2, moves right at middle 1, and at 2 finds 3 below
		// 5, so it returns 2.
		if (end <= start)
		{
			return comparer(item ,list[start]) >= 0 ? start + 1 : start;
		}
		
		int middle = (start + end) >> 1;
		
		if (comparer(item, list[middle]) >= 0)
		{
			return Insertion_seachIndex(list, middle + 1, end, item, comparer);
		}
		
		return Insertion_seachIndex(list, start, middle - 1, item, comparer);
	}
	
	/// <summary>
	/// 归并排序
	/// </summary>
	static void Sort_Merge<T>(List<T> list, System.Func<T,T,int> comparer)
	{
		// One scratch array the size of the list is shared by every merge step; each step fills it
		// from index 0 and copies the merged run back to start. An empty list gives end -1, so
		// nothing happens.
		Merge(list, 0, list.Count - 1, new T[list.Count], comparer);
	}
	
	static void Merge<T>(List<T> list, int start, int end, T[] tmp ,System.Func<T,T,int> comparer)
	{
		if (start < end)
		{
			int middle = (start + end) >> 1;
			Merge( list, start, middle ,tmp, comparer);
			Merge( list, middle + 1, end ,tmp, comparer);
			
			int index = start;//左边开始
			int dest = middle + 1;//右边开始
			int tmp_index = 0;
			
			while(index <= middle && dest <= end)  // 比较两边最小值
			{
				// Taking the left item on ties keeps equal items in their original order.
				if(comparer(list[index], list[dest]) <= 0)
				{
					tmp[tmp_index++] = list[index++];
				}
				else
				{
					tmp[tmp_index++] = list[dest++];
				}
			}
			
			while (index <= middle)
			{
				tmp[tmp_index++] = list[index++];
			}
			while (dest <= end)
			{
				tmp[tmp_index++] = list[dest++];
			}
			
			index = 0;
			for (; index < tmp_index; index ++) {
				list[start + index] = tmp[index];
			}
		}
	}	
	
	/// <summary>
	/// 快速排序 using List.Sort
	/// </summary>
	static void Sort_Quick<T>(List<T> list, System.Func<T,T,int> comparer)
	{
		// List.Sort is an introspective sort and is not stable.
		list.Sort(delegate(T left, T right){
			return comparer(left, right);	
		});		
	}
	
	/// <summary>
	/// Partitions around list[start] by moving a hole between the two ends, places the pivot where
	/// the ends meet, then recurses on each side. The scans advance only while the comparer returns
	/// exactly -1.
	/// </summary>
	static void QuickSort<T>(List<T> list,int start,int end,System.Func<T,T,int> comparer)
	{
		if(start < end)
		{
			int _start = start;
			int _end = end;
			T tmp = list[start];
			
			while(_start < _end)
			{
				while( _start < _end && comparer(tmp, list[_end]) == -1 )
				{
					_end --;
				}
				if(_start < _end)
				{
					list[_start ++] = list[_end];
				}
				while(_start < _end && comparer(list[_start], tmp) == -1)
				{
					_start ++;
				}
				if(_start < _end)
				{
					list[_end--] = list[_start];
				}
				
			}
			list[_start] = tmp;
			QuickSort(list, start, _start - 1, comparer);
			QuickSort(list, _start + 1, end, comparer);
		}
	}
	
	static void Sort_Selection<T>(List<T> list, System.Func<T,T,int> comparer)
	{
	}
	
	static void Sort_Shell<T>(List<T> list, System.Func<T,T,int> comparer)
	{
	}
	
	static void Sort_Heap<T>(List<T> list, System.Func<T,T,int> comparer)
	{
	}
}
