/*
 * Kills running "iexplore" processes, except those the caller asks to keep, and searches the child
 * elements of an MSHTML element. CloseAllIes passes an empty keep list to CloseIeProcess, so every
 * process of that name is killed. FindHtmlElementChildrenByClassName is FindHtmlElementChildren
 * with a class-name predicate and recursion switched on.
 */
using System;
using mshtml;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using X.CommLib.Office;

namespace X.CommLib.Net.IeWebControls
{
	/// <summary>
	/// 支持多开的控件
	/// </summary>
	public class IeWebHelper
	{
		/// <summary>
		/// 关闭所有的IE进程
		/// </summary>
		public static void CloseAllIes()
		{
			CloseIeProcess(new Process[0]);
		}

		/// <summary>
		/// 关闭指定进程外的iE
		/// </summary>
		public static void CloseIeProcess(Process[] keepIes)
		{
			IDictionary<int, Process> keepProcesses = new Dictionary<int, Process>();
			// Dictionary.Add throws ArgumentException if the same process Id is passed twice in
			// keepIes.
			Array.ForEach(keepIes, process => keepProcesses.Add(process.Id, process));

			// ToList takes a snapshot of the matching processes before any of them is killed.
			CacheIeProcess()
				.Where(process => !keepProcesses.ContainsKey(process.Id))
				.ToList()
				.ForEach(process => process.Kill());
		}


		/// <summary>
		/// 查询器子元素
		/// </summary>
		/// <param name="element"></param>
		/// <param name="predicate"></param>
		/// <param name="recursive"></param>
		/// <returns></returns>
		public static IHTMLElement FindHtmlElementChildren(IHTMLElement element, Predicate<IHTMLElement> predicate, bool recursive = false)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException("predicate", "没有定义比较函数");
			}

			if (element == null)
			{
				return null;
			}

			var collections = element.children as IHTMLElementCollection;

			if (collections == null)
			{
				return null;
			}

			// The search is depth-first and pre-order: each child is tested before its own
			// descendants, and before its later siblings are tested. For children A(A1) and B, the
			// order is A, A1, B, so the first match in document order is returned.
			for (int i = 0; i < collections.length; i++)
			{
				var current = collections.item(i, i) as IHTMLElement;

				if (current == null)
				{
					continue;
				}

				if (predicate(current))
				{
					return current;
				}

				if (!recursive)
				{
					continue;
				}

				var currentHtmlElement = FindHtmlElementChildren(current, predicate, true);

				if (currentHtmlElement != null)
				{
					return currentHtmlElement;
				}
			}

			return null;
		}

		/// <summary>
		/// 查询子节点中的指定className的节点
		/// </summary>
		/// <param name="element"></param>
		/// <param name="className"></param>
		/// <returns></returns>
		public static IHTMLElement FindHtmlElementChildrenByClassName(IHTMLElement element, string className)
		{
			// Recursion is on, so a match at any depth below element is found, not only among the
			// direct children.
			return FindHtmlElementChildren(element, htmlElement => htmlElement.className.Same(className, true), true);
		}

		/// <summary>
		/// 获取所有的子HTMLElement
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static IHTMLElement[] HtmlElementChildren(IHTMLElement element)
		{
			var collections = element.children as IHTMLElementCollection;

			// If children is not an element collection this returns null. If it is a collection
			// with no element children, the result is an empty array instead.
			if (collections == null)
			{
				return null;
			}

			var lst = new List<IHTMLElement>();

			for (int i = 0; i < collections.length; i++)
			{
				var current = collections.item(i, i) as IHTMLElement;

				if (current == null)
				{
					continue;
				}

				lst.Add(current);
			}

			return lst.ToArray();
		}

		/// <summary>
		/// IE进程
		/// </summary>
		/// <returns></returns>
		private static IEnumerable<Process> CacheIeProcess()
		{
			return Process.GetProcessesByName("iexplore");
		}
	}
}
