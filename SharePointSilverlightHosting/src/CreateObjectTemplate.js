<div id="{1}"></div>
<script type="text/javascript">
Silverlight.createObject('{0}', document.getElementById('{1}'), '{2}',
    {{ width: '{4}', height: '{5}', background: '{6}', isWindowless: '{7}' }},
    {{ }}, '{3}', null);
</script>
